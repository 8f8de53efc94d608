/*
 * Gives an entity a settable bank-information property typed to a BankInformationEntityBase
 * subclass.
 */
namespace Telvevan.Database.Abstractions;

using Models;

public interface IBankInformationEntity<TBankInformationEntity>
    where TBankInformationEntity : BankInformationEntityBase
{
    TBankInformationEntity BankInformation { get; set; }
}
