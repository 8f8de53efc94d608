/*
 * Holds per-request context as a mutable bag. Every id and the language are nullable, so an unset
 * value stays null, while the two company flags default to false.
 */
using Telvevan.Common.Enums;

namespace Telvevan.Common.Models;

public class ContextParams
{
    public LanguageType? Language { get; set; }
    public string? IpAddress { get; set; }
    public int? ApiKeyId { get; set; }
    public int? CompanyUserId { get; set; }
    public int? CompanyId { get; set; }
    public bool IsDemoCompany { get; set; }
    public bool IsAdministratorCompanyUser { get; set; }
    public int? OperatorId { get; set; }
}
