using Telvevan.Database.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Telvevan.Entity.Configuration.Database.Models
{
    /// <summary>
    /// Base class for configuring the EF Core entity type for <see cref="EntityConfigurationValueEntityBase"/>.
    /// </summary>
    /// <typeparam name="TConfigurationValueEntity">The configuration value entity type.</typeparam>
    public abstract class EntityConfigurationValueEntityEntityTypeConfigurationBase<TConfigurationValueEntity>
        : IEntityTypeConfiguration<TConfigurationValueEntity>
        where TConfigurationValueEntity : EntityConfigurationValueEntityBase
    {
        /// <inheritdoc />
        public virtual void Configure(EntityTypeBuilder<TConfigurationValueEntity> builder)
        {
            // GroupId is limited to 20 characters, which bounds the nested list prefixes that
            // GetGroupedEntityConfigurationValues can match.
            builder.Property(e => e.GroupId)
                .SetMaxLengthString(20);

            // Value is required and limited to 400 characters. UpdateConfigurationValues writes
            // trimmed values, so surrounding whitespace does not count against the limit.
            builder.Property(e => e.Value)
                .SetRequiredMaxLengthString(400);
        }
    }
}
