/*
 * Maps an address as an owned type in its owner's table, giving each column a prefix so one owner
 * can hold several addresses. Only the Address column's requiredness is controlled by the caller.
 */
using Telvevan.Database.Extensions;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using System;
using System.Linq.Expressions;

namespace Telvevan.Database.Models;

[Owned]
public class AddressOwnedEntity : AddressEntityBase
{
    /// <summary>
    /// For example, prefix "Billing" yields BillingNationExtId, BillingCityName and so on, while a
    /// null prefix interpolates as empty and keeps the bare names.
    /// </summary>
    public static void SetupOwnedEntity<TEntity>(EntityTypeBuilder<TEntity> builder, Expression<Func<TEntity, AddressOwnedEntity>> navigationExpression, string? columnNamePrefix = null, bool isAddressRequired = true) where TEntity : class
    {
        builder.OwnsOne(navigationExpression, ownedAddressEntity =>
        {
            ownedAddressEntity.Property(e => e.NationExtId).HasColumnName($"{columnNamePrefix}NationExtId");
            ownedAddressEntity.Property(e => e.CityExtId).HasColumnName($"{columnNamePrefix}CityExtId");

            // These lengths repeat the ones in AddressEntityBaseEntityTypeConfiguration, so both
            // places must be changed together.
            ownedAddressEntity.Property(e => e.CityName).HasColumnName($"{columnNamePrefix}CityName").SetMaxLengthString(200);
            ownedAddressEntity.Property(e => e.PostalCode).HasColumnName($"{columnNamePrefix}PostalCode").SetMaxLengthString(10);
            ownedAddressEntity.Property(e => e.ProvinceISOCode).HasColumnName($"{columnNamePrefix}ProvinceISOCode").SetMaxLengthString(3);
            ownedAddressEntity.Property(e => e.Address).HasColumnName($"{columnNamePrefix}Address").SetMaxLengthString(200).IsRequired(isAddressRequired);
        });
    }
}
