/*
 * Adds an enum Type to translation rows and places its column at order 6, between the language
 * column (5) and the text column (7) set by the base configuration.
 */
using Telvevan.Common.Enums;
using Telvevan.Database.Extensions;
using Telvevan.MVVM.Abstractions;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using System;

namespace Telvevan.Database.Models;

public abstract class TypedTranslationBaseEntity<TType> : TranslationEntityBase, ITypedTranslation<TType> where TType : struct, Enum
{
    public TType Type { get; set; }
}


public class TypedTranslationEntityBaseEntityTypeConfiguration<TEntity, TType> : TranslationEntityBaseEntityTypeConfiguration<TEntity> where TEntity : TypedTranslationBaseEntity<TType> where TType: struct, Enum
{
    public override void Configure(EntityTypeBuilder<TEntity> builder)
    {
        // Calling the base configuration keeps the language and text settings, which this override
        // would otherwise drop.
        base.Configure(builder);

        builder.Property(e => e.Type).HasColumnOrder(6);
    }
}
