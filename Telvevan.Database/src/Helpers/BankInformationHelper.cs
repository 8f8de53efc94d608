/*
 * Copies bank details between a BankInformation model and an entity's nested bank-information
 * record. UpdateBankInformationEntity writes the four values onto that record when the model has
 * values, creating the record if needed. When the model is empty, it deletes any existing record.
 * GetBankInformationFromEntity builds the model back from a record.
 */
using Telvevan.Database.Abstractions;
using Telvevan.Database.Models;
using Telvevan.MVVM.Models;

using Microsoft.EntityFrameworkCore;


namespace Telvevan.Database.Helpers;

public class BankInformationHelper
{
    public static void UpdateBankInformationEntity<TBankInformationEntity>(BankInformation bankInformation, IBankInformationEntity<TBankInformationEntity> bankInformationEntity, DbSet<TBankInformationEntity> entityBankInformationContext) where TBankInformationEntity : BankInformationEntityBase, new()
    {
        if (bankInformation.HasValues())
        {
            // ??= creates a record only when none exists, so an existing tracked record is updated
            // in place instead of being replaced.
            bankInformationEntity.BankInformation ??= new();
            bankInformationEntity.BankInformation!.BankRegistryExtId = bankInformation.BankRegistryId;
            bankInformationEntity.BankInformation!.BankTransferRecipient = bankInformation.BankTransferRecipient;
            bankInformationEntity.BankInformation!.IbanCode = bankInformation.IbanCode;
            bankInformationEntity.BankInformation!.BicSwiftCode = bankInformation.BicSwiftCode;
        }
        else if (bankInformationEntity.BankInformation is not null)
        {
            // Remove marks the record Deleted in the DbSet, and clearing the navigation afterwards
            // stops the owner from still pointing at it.
            entityBankInformationContext.Remove(bankInformationEntity.BankInformation);
            bankInformationEntity.BankInformation = null;
        }
    }

    public static BankInformation GetBankInformationFromEntity<TBankInformationEntity>(TBankInformationEntity bankInformationEntity) where TBankInformationEntity : BankInformationEntityBase
        => new()
        {
            // The null-conditional reads let a null entity produce a model whose four values are
            // all null.
            BankRegistryId = bankInformationEntity?.BankRegistryExtId,
            BankTransferRecipient = bankInformationEntity?.BankTransferRecipient,
            IbanCode = bankInformationEntity?.IbanCode,
            BicSwiftCode = bankInformationEntity?.BicSwiftCode
        };
}
