/*
 * Maps device configuration values onto the DeviceConfigurationValue table for Entity Framework
 * Core. The shared base mapping runs first, then this class sets the table name, the
 * DeviceConfigurationValueId key, a fixed column order and the link from each value to its Device.
 */
using Telvevan.Entity.Configuration.Database.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace MinoLix.WebServer.Database.Models
{
    internal class DeviceConfigurationValueEntityTypeConfiguration : EntityConfigurationValueEntityEntityTypeConfigurationBase<DeviceConfigurationValue>
    {
        public override void Configure(EntityTypeBuilder<DeviceConfigurationValue> builder)
        {
            base.Configure(builder);

            builder.ToTable("DeviceConfigurationValue");

            builder.HasKey(e => e.DeviceConfigurationValueId);

            builder.Property(e => e.DeviceConfigurationValueId).HasColumnOrder(1);
            builder.Property(e => e.DeviceId).HasColumnOrder(2);
            builder.Property(e => e.ConfigurationParameterType).HasColumnOrder(3);
            builder.Property(e => e.GroupId).HasColumnOrder(4);
            builder.Property(e => e.Value).HasColumnOrder(5);

            // Each value belongs to one Device through DeviceId, and Device.ConfigurationValues
            // lists them.
            builder.HasOne(e => e.Device)
                .WithMany(e => e.ConfigurationValues)
                .HasForeignKey(e => e.DeviceId);
        }
    }
}
