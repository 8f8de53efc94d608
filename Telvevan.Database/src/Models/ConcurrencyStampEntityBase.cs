/*
 * Gives entities a Guid concurrency token, set to a new value in the constructor and marked as a
 * concurrency token, so EF checks the original stamp when updating or deleting.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using System;

namespace Telvevan.Database.Models;

public abstract class ConcurrencyStampEntityBase
{
    public Guid ConcurrencyStamp { get; private set; }

    /// <summary>
    /// Calling this before saving a change makes other holders of the old stamp fail with a
    /// concurrency exception on their own save.
    /// </summary>
    public void UpdateConcurrencyStamp() => ConcurrencyStamp = Guid.NewGuid();

    public ConcurrencyStampEntityBase() => UpdateConcurrencyStamp();
}

public class ConcurrencyStampEntityBaseEntityTypeConfiguration<TEntity> : IEntityTypeConfiguration<TEntity> where TEntity : ConcurrencyStampEntityBase
{
    public virtual void Configure(EntityTypeBuilder<TEntity> builder)
    {
        // Column order 100 places the stamp after the columns given lower orders.
        builder.Property(e => e.ConcurrencyStamp).IsConcurrencyToken().HasColumnOrder(100);
    }
}
