/*
 * For any AddressEntityBase entity, sets maximum lengths on the city, postal code, province code
 * and address text columns. Configure is virtual, so derived configurations can call it and add
 * their own settings.
 */
using Telvevan.Database.Extensions;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Telvevan.Database.Models;

public class AddressEntityBaseEntityTypeConfiguration<TEntity> : IEntityTypeConfiguration<TEntity> where TEntity : AddressEntityBase
{
    public virtual void Configure(EntityTypeBuilder<TEntity> builder)
    {
        builder.Property(e => e.CityName).SetMaxLengthString(200);
        builder.Property(e => e.PostalCode).SetMaxLengthString(10);
        builder.Property(e => e.ProvinceISOCode).SetMaxLengthString(3);
        builder.Property(e => e.Address).SetMaxLengthString(200);
    }
}
