/*
 * Base class for translated text rows, holding a language and a text. Text is capped at 4000
 * characters, and the column orders of 5 and 7 leave order 6 free for the Type column that
 * TypedTranslationEntityBase adds.
 */
using Telvevan.Common.Enums;
using Telvevan.Database.Extensions;
using Telvevan.MVVM.Abstractions;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Telvevan.Database.Models;

public abstract class TranslationEntityBase : ITranslation
{
    public LanguageType LanguageType { get; set; }
    public string? Text { get; set; }
}

public class TranslationEntityBaseEntityTypeConfiguration<TEntity> : IEntityTypeConfiguration<TEntity> where TEntity : TranslationEntityBase
{
    public virtual void Configure(EntityTypeBuilder<TEntity> builder)
    {
        builder.Property(e => e.LanguageType).HasColumnOrder(5);
        builder.Property(e => e.Text).HasColumnOrder(7);
        builder.Property(e => e.Text).SetRequiredMaxLengthString(4000);
    }
}
