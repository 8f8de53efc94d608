/*
 * Maps string-like properties to varchar columns of a given length, with an optional required
 * variant.
 */
namespace Telvevan.Database.Extensions;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

public static class PropertyBuilderExtensions
{
    public static PropertyBuilder<TProperty> SetMaxLengthString<TProperty>(this PropertyBuilder<TProperty> propertyBuilder, int maxLength)
    {
        // The same n goes into both the varchar(n) column type and HasMaxLength, so the database
        // column and EF's model-level length agree.
        return propertyBuilder.HasColumnType($"varchar({maxLength})")
                              .HasMaxLength(maxLength);
    }

    public static PropertyBuilder<TProperty> SetRequiredMaxLengthString<TProperty>(this PropertyBuilder<TProperty> propertyBuilder, int maxLength)
    {
        return propertyBuilder.SetMaxLengthString(maxLength)
                              .IsRequired();
    }
}
