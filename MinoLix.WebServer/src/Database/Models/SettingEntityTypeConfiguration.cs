/*
 * Maps Setting to the Setting table, keyed on Type, so each SettingType can have at most one
 * stored row.
 */
using Telvevan.MVVM.Abstractions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace MinoLix.WebServer.Database.Models
{
    internal class SettingEntityTypeConfiguration : IEntityTypeConfiguration<Setting>
    {
        public void Configure(EntityTypeBuilder<Setting> builder)
        {
            builder.ToTable("Setting");

            builder.HasKey(e => e.Type);
        }
    }
}
