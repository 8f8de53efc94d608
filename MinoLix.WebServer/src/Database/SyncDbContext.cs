using MinoLix.WebServer.Database.Models;
using Telvevan.Database;
using Microsoft.EntityFrameworkCore;

namespace MinoLix.WebServer.Database
{
    /// <summary>
    /// The agent's local SQLite store: its settings and the devices synced from ZalsaTro with their
    /// configuration values.
    /// </summary>
    public class SyncDbContext : RenbetiaDbContext
    {
        public SyncDbContext(DbContextOptions<SyncDbContext> options) : base(options)
        {
        }

        public DbSet<Setting> Settings { get; set; }

        public DbSet<Models.Device> Devices { get; set; }

        public DbSet<DeviceConfigurationValue> DeviceConfigurationValues { get; set; }

        protected override void OnConfigureModelBuilder(ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfiguration(new SettingEntityTypeConfiguration());
            modelBuilder.ApplyConfiguration(new DeviceEntityTypeConfiguration());
            modelBuilder.ApplyConfiguration(new DeviceConfigurationValueEntityTypeConfiguration());
        }
    }
}
