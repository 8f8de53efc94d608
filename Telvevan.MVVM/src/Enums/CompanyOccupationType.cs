/*
 * Company occupation categories, each with a display resource key formed from the member name
 * followed by _CompanyOccupationType.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum CompanyOccupationType
{
    /// <summary>
    /// Other is 0, so it is what an unset field of this type holds; the remaining members run
    /// without gaps from 1 to 35.
    /// </summary>
    [Display(Name = "Other_CompanyOccupationType")]
    Other = 0,

    [Display(Name = "Craftsman_CompanyOccupationType")]
    Craftsman = 1,

    [Display(Name = "SoleProprietorship_CompanyOccupationType")]
    SoleProprietorship = 2,

    [Display(Name = "Company_CompanyOccupationType")]
    Company = 3,

    [Display(Name = "Partnership_CompanyOccupationType")]
    Partnership = 4,

    [Display(Name = "Agent_CompanyOccupationType")]
    Agent = 5,

    [Display(Name = "RealEstateAgent_CompanyOccupationType")]
    RealEstateAgent = 6,

    [Display(Name = "ExclusiveAgent_CompanyOccupationType")]
    ExclusiveAgent = 7,

    [Display(Name = "MultiCompanyAgent_CompanyOccupationType")]
    MultiCompanyAgent = 8,

    [Display(Name = "Agronomist_CompanyOccupationType")]
    Agronomist = 9,

    [Display(Name = "Agrotechnical_CompanyOccupationType")]
    Agrotechnical = 10,

    [Display(Name = "Architect_CompanyOccupationType")]
    Architect = 11,

    [Display(Name = "Lawyer_CompanyOccupationType")]
    Lawyer = 12,

    [Display(Name = "LaborConsultant_CompanyOccupationType")]
    LaborConsultant = 13,

    [Display(Name = "CharteredAccountant_CompanyOccupationType")]
    CharteredAccountant = 14,

    [Display(Name = "Photographer_CompanyOccupationType")]
    Photographer = 15,

    [Display(Name = "Geologist_CompanyOccupationType")]
    Geologist = 16,

    [Display(Name = "Surveyor_CompanyOccupationType")]
    Surveyor = 17,

    [Display(Name = "Journalist_CompanyOccupationType")]
    Journalist = 18,

    [Display(Name = "Nurse_CompanyOccupationType")]
    Nurse = 19,

    [Display(Name = "ComputerScientist_CompanyOccupationType")]
    ComputerScientist = 20,

    /// <summary>
    /// Engineer (21) and EmployeeEngineer (22) are distinct values, so a check for one does not
    /// match the other.
    /// </summary>
    [Display(Name = "Engineer_CompanyOccupationType")]
    Engineer = 21,

    [Display(Name = "EmployeeEngineer_CompanyOccupationType")]
    EmployeeEngineer = 22,

    [Display(Name = "FinancialIntermediary_CompanyOccupationType")]
    FinancialIntermediary = 23,

    [Display(Name = "Doctor_CompanyOccupationType")]
    Doctor = 24,

    [Display(Name = "Dentist_CompanyOccupationType")]
    Dentist = 25,

    [Display(Name = "Psychotherapist_CompanyOccupationType")]
    Psychotherapist = 26,

    [Display(Name = "Veterinarian_CompanyOccupationType")]
    Veterinarian = 27,

    [Display(Name = "Notary_CompanyOccupationType")]
    Notary = 28,

    [Display(Name = "Nutritionist_CompanyOccupationType")]
    Nutritionist = 29,

    [Display(Name = "AgriculturalExpert_CompanyOccupationType")]
    AgriculturalExpert = 30,

    [Display(Name = "IndustrialExpert_CompanyOccupationType")]
    IndustrialExpert = 31,

    [Display(Name = "HealthcareProfessions_CompanyOccupationType")]
    HealthcareProfessions = 32,

    [Display(Name = "Psychologist_CompanyOccupationType")]
    Psychologist = 33,

    [Display(Name = "Entertainment_CompanyOccupationType")]
    Entertainment = 34,

    /// <summary>
    /// A new member needs an unused number, 36 being the next free one; a reused number would still
    /// compile but make two names share one value. Its Display key should follow the same
    /// member-name-plus-suffix pattern as the rest.
    /// </summary>
    [Display(Name = "TaxAdvisor_CompanyOccupationType")]
    TaxAdvisor = 35
}
