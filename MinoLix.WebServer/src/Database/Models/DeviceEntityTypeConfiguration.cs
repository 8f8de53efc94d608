using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace MinoLix.WebServer.Database.Models
{
    internal class DeviceEntityTypeConfiguration : IEntityTypeConfiguration<Device>
    {
        public void Configure(EntityTypeBuilder<Device> builder)
        {
            builder.ToTable("Device");

            // The key is the id ZalsaTro sends, so the database must not generate it.
            builder.HasKey(e => e.DeviceId);
            builder.Property(e => e.DeviceId).ValueGeneratedNever();
        }
    }
}
