/*
 * Legal status of a party, numbered 0 to 3, with Private as the default value.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum LegalStatusType
{
    [Display(Name = "Private_LegalStatusType")]
    Private = 0,

    [Display(Name = "Company_LegalStatusType")]
    Company = 1,

    [Display(Name = "Freelancer_LegalStatusType")]
    Freelancer = 2,

    [Display(Name = "PublicInstitution_LegalStatusType")]
    PublicInstitution = 3
}
