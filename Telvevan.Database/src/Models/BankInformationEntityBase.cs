/*
 * Holds the four bank fields shared by bank-information entities. Its configuration caps IBAN at
 * 32, BIC/SWIFT at 11 and recipient at 200 characters. BankRegistryExtId is a nullable number and
 * gets no length setting.
 */
using Telvevan.Database.Extensions;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Telvevan.Database.Models;

public abstract class BankInformationEntityBase
{
    public string? IbanCode { get; set; }
    public string? BicSwiftCode { get; set; }
    public long? BankRegistryExtId { get; set; }
    public string? BankTransferRecipient { get; set; }
}

public class BankInformationEntityBaseEntityTypeConfiguration<TEntity> : IEntityTypeConfiguration<TEntity> where TEntity : BankInformationEntityBase
{
    public virtual void Configure(EntityTypeBuilder<TEntity> builder)
    {
        builder.Property(e => e.IbanCode).SetMaxLengthString(32);
        builder.Property(e => e.BicSwiftCode).SetMaxLengthString(11);
        builder.Property(e => e.BankTransferRecipient).SetMaxLengthString(200);
    }
}
