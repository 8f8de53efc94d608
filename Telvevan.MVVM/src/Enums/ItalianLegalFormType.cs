/*
 * Italian legal forms numbered 0 to 72 without gaps, each with a display key made of the member
 * name followed by _ItalianLegalFormType.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum ItalianLegalFormType
{
    /// <summary>
    /// AltreForme is 0, so an unset field of this type reads as AltreForme rather than as having no
    /// value; code that must tell the two apart needs a nullable field.
    /// </summary>
    [Display(Name = "AltreForme_ItalianLegalFormType")]
    AltreForme = 0,

    [Display(Name = "Associazione_ItalianLegalFormType")]
    Associazione = 1,

    [Display(Name = "AssociazioneImpresa_ItalianLegalFormType")]
    AssociazioneImpresa = 2,

    [Display(Name = "AssociazioneInPartecipazione_ItalianLegalFormType")]
    AssociazioneInPartecipazione = 3,

    [Display(Name = "AziendaAutonomaStatale_ItalianLegalFormType")]
    AziendaAutonomaStatale = 4,

    [Display(Name = "AziendaMunicipale_ItalianLegalFormType")]
    AziendaMunicipale = 5,

    [Display(Name = "AziendaProvinciale_ItalianLegalFormType")]
    AziendaProvinciale = 6,

    [Display(Name = "AziendaRegionale_ItalianLegalFormType")]
    AziendaRegionale = 7,

    [Display(Name = "AziendaSpeciale_ItalianLegalFormType")]
    AziendaSpeciale = 8,

    /// <summary>
    /// Underscores in member names such as AziendaSpecialeDlgs267_2000 and EnteLr21_12_93N88 are
    /// copied unchanged into the display key, so the matching resource entry must carry them too.
    /// </summary>
    [Display(Name = "AziendaSpecialeDlgs267_2000_ItalianLegalFormType")]
    AziendaSpecialeDlgs267_2000 = 9,

    [Display(Name = "AziendaSpecialeEnteLocale_ItalianLegalFormType")]
    AziendaSpecialeEnteLocale = 10,

    /// <summary>
    /// ConsorzioFidi sits at 11 while the other Consorzio members come at 39 to 44, so ordering by
    /// numeric value does not keep related forms together; order by the localized name when that
    /// matters.
    /// </summary>
    [Display(Name = "ConsorzioFidi_ItalianLegalFormType")]
    ConsorzioFidi = 11,

    [Display(Name = "Ente_ItalianLegalFormType")]
    Ente = 12,

    [Display(Name = "EnteLr21_12_93N88_ItalianLegalFormType")]
    EnteLr21_12_93N88 = 13,

    [Display(Name = "EnteDirittoPubblico_ItalianLegalFormType")]
    EnteDirittoPubblico = 14,

    [Display(Name = "EnteEcclesiastico_ItalianLegalFormType")]
    EnteEcclesiastico = 15,

    [Display(Name = "EnteEcclesiasticoCivilmenteRiconosciuto_ItalianLegalFormType")]
    EnteEcclesiasticoCivilmenteRiconosciuto = 16,

    [Display(Name = "EnteImpresa_ItalianLegalFormType")]
    EnteImpresa = 17,

    [Display(Name = "EnteMorale_ItalianLegalFormType")]
    EnteMorale = 18,

    [Display(Name = "EntePubblicoCommerciale_ItalianLegalFormType")]
    EntePubblicoCommerciale = 19,

    [Display(Name = "EntePubblicoEconomico_ItalianLegalFormType")]
    EntePubblicoEconomico = 20,

    [Display(Name = "EnteSociale_ItalianLegalFormType")]
    EnteSociale = 21,

    [Display(Name = "Fondazione_ItalianLegalFormType")]
    Fondazione = 22,

    [Display(Name = "FondazioneImpresa_ItalianLegalFormType")]
    FondazioneImpresa = 23,

    [Display(Name = "GruppoEuropeoInteresseEconomico_ItalianLegalFormType")]
    GruppoEuropeoInteresseEconomico = 24,

    [Display(Name = "IstitutoCredito_ItalianLegalFormType")]
    IstitutoCredito = 25,

    [Display(Name = "IstitutoCreditoDirittoPubblico_ItalianLegalFormType")]
    IstitutoCreditoDirittoPubblico = 26,

    [Display(Name = "IstitutoReligioso_ItalianLegalFormType")]
    IstitutoReligioso = 27,

    [Display(Name = "MutuaAssicurazione_ItalianLegalFormType")]
    MutuaAssicurazione = 28,

    /// <summary>
    /// The Societa members are spread over several ranges (29 to 37, 47 to 54 among the
    /// cooperatives, 58 to 65 and 67 to 72), so no single numeric range selects them.
    /// </summary>
    [Display(Name = "SocietaAnonima_ItalianLegalFormType")]
    SocietaAnonima = 29,

    [Display(Name = "SocietaConsortile_ItalianLegalFormType")]
    SocietaConsortile = 30,

    [Display(Name = "SocietaConsortileResponsabilitaLimitata_ItalianLegalFormType")]
    SocietaConsortileResponsabilitaLimitata = 31,

    [Display(Name = "SocietaConsortileAccomanditaSemplice_ItalianLegalFormType")]
    SocietaConsortileAccomanditaSemplice = 32,

    [Display(Name = "SocietaConsortileNomeCollettivo_ItalianLegalFormType")]
    SocietaConsortileNomeCollettivo = 33,

    [Display(Name = "SocietaConsortilePerAzioni_ItalianLegalFormType")]
    SocietaConsortilePerAzioni = 34,

    [Display(Name = "SocietaCostituitaLeggiAltroStato_ItalianLegalFormType")]
    SocietaCostituitaLeggiAltroStato = 35,

    [Display(Name = "SocietaMutuoSoccorso_ItalianLegalFormType")]
    SocietaMutuoSoccorso = 36,

    [Display(Name = "SocietaNonPrevistaLegislazioneItaliana_ItalianLegalFormType")]
    SocietaNonPrevistaLegislazioneItaliana = 37,

    [Display(Name = "SoggettoEstero_ItalianLegalFormType")]
    SoggettoEstero = 38,

    [Display(Name = "Consorzio_ItalianLegalFormType")]
    Consorzio = 39,

    [Display(Name = "ConsorzioAttivitaEsterna_ItalianLegalFormType")]
    ConsorzioAttivitaEsterna = 40,

    [Display(Name = "ConsorzioDlgs267_2000_ItalianLegalFormType")]
    ConsorzioDlgs267_2000 = 41,

    [Display(Name = "ConsorzioIntercomunale_ItalianLegalFormType")]
    ConsorzioIntercomunale = 42,

    [Display(Name = "ConsorzioMunicipale_ItalianLegalFormType")]
    ConsorzioMunicipale = 43,

    [Display(Name = "ConsorzioSenzaAttivitaEsterna_ItalianLegalFormType")]
    ConsorzioSenzaAttivitaEsterna = 44,

    [Display(Name = "ContrattoReteSoggettivitaGiuridica_ItalianLegalFormType")]
    ContrattoReteSoggettivitaGiuridica = 45,

    /// <summary>
    /// The cooperative forms occupy 46 to 54, directly after ContrattoReteSoggettivitaGiuridica at
    /// 45.
    /// </summary>
    [Display(Name = "CooperativaSociale_ItalianLegalFormType")]
    CooperativaSociale = 46,

    [Display(Name = "PiccolaSocietaCooperativa_ItalianLegalFormType")]
    PiccolaSocietaCooperativa = 47,

    [Display(Name = "PiccolaSocietaCooperativaResponsabilitaLimitata_ItalianLegalFormType")]
    PiccolaSocietaCooperativaResponsabilitaLimitata = 48,

    [Display(Name = "SocietaConsortileCooperativaResponsabilitaLimitata_ItalianLegalFormType")]
    SocietaConsortileCooperativaResponsabilitaLimitata = 49,

    [Display(Name = "SocietaCooperativa_ItalianLegalFormType")]
    SocietaCooperativa = 50,

    [Display(Name = "SocietaCooperativaResponsabilitaIllimitata_ItalianLegalFormType")]
    SocietaCooperativaResponsabilitaIllimitata = 51,

    [Display(Name = "SocietaCooperativaResponsabilitaLimitata_ItalianLegalFormType")]
    SocietaCooperativaResponsabilitaLimitata = 52,

    [Display(Name = "SocietaCooperativaConsortile_ItalianLegalFormType")]
    SocietaCooperativaConsortile = 53,

    [Display(Name = "SocietaCooperativaEuropea_ItalianLegalFormType")]
    SocietaCooperativaEuropea = 54,

    [Display(Name = "ImpresaFamiliare_ItalianLegalFormType")]
    ImpresaFamiliare = 55,

    [Display(Name = "ImpresaIndividuale_ItalianLegalFormType")]
    ImpresaIndividuale = 56,

    /// <summary>
    /// Because the values are contiguous, a raw integer v is a defined member exactly when 0 &lt;=
    /// v &lt;= 72; for example 57 is PersonaFisica and 73 is not defined.
    /// </summary>
    [Display(Name = "PersonaFisica_ItalianLegalFormType")]
    PersonaFisica = 57,

    [Display(Name = "SocietaPerAzioniConSocioUnico_ItalianLegalFormType")]
    SocietaPerAzioniConSocioUnico = 58,

    [Display(Name = "SocietaResponsabilitaLimitata_ItalianLegalFormType")]
    SocietaResponsabilitaLimitata = 59,

    [Display(Name = "SocietaResponsabilitaLimitataCapitaleRidotto_ItalianLegalFormType")]
    SocietaResponsabilitaLimitataCapitaleRidotto = 60,

    [Display(Name = "SocietaResponsabilitaLimitataUnicoSocio_ItalianLegalFormType")]
    SocietaResponsabilitaLimitataUnicoSocio = 61,

    [Display(Name = "SocietaResponsabilitaLimitataSemplificata_ItalianLegalFormType")]
    SocietaResponsabilitaLimitataSemplificata = 62,

    [Display(Name = "SocietaEuropea_ItalianLegalFormType")]
    SocietaEuropea = 63,

    [Display(Name = "SocietaAccomanditaPerAzioni_ItalianLegalFormType")]
    SocietaAccomanditaPerAzioni = 64,

    [Display(Name = "SocietaPerAzioni_ItalianLegalFormType")]
    SocietaPerAzioni = 65,

    [Display(Name = "ComunioneEreditaria_ItalianLegalFormType")]
    ComunioneEreditaria = 66,

    [Display(Name = "SocietaDiFatto_ItalianLegalFormType")]
    SocietaDiFatto = 67,

    [Display(Name = "SocietaAccomanditaSemplice_ItalianLegalFormType")]
    SocietaAccomanditaSemplice = 68,

    [Display(Name = "SocietaNomeCollettivo_ItalianLegalFormType")]
    SocietaNomeCollettivo = 69,

    [Display(Name = "SocietaIrregolare_ItalianLegalFormType")]
    SocietaIrregolare = 70,

    [Display(Name = "SocietaSemplice_ItalianLegalFormType")]
    SocietaSemplice = 71,

    /// <summary>
    /// SocietaTraProfessionisti holds the highest value, 72. The trailing comma lets a new member
    /// be appended; it should take 73, since an already used number would compile but make two
    /// names share one value.
    /// </summary>
    [Display(Name = "SocietaTraProfessionisti_ItalianLegalFormType")]
    SocietaTraProfessionisti = 72,
}
