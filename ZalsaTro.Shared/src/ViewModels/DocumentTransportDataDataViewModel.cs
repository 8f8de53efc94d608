/*
 * Holds transport details for a document: carrier registry, destination address fields, delivery
 * terms, package data, weight unit, carrier note and dates.
 */
using Telvevan.MVVM.Abstractions;

namespace ZalsaTro.Shared.ViewModels;

/// <summary>
/// Implements IAddress, so it can be passed wherever the library expects that interface.
/// </summary>
public class DocumentTransportDataDataViewModel: IAddress
{
    public RegistryDataViewModel CarrierRegistry { get; set; }
    public string Address { get; set; }
    public string CityName { get; set; }
    public string PostalCode { get; set; }
    public string ProvinceISOCode { get; set; }
    public string NationISOCode { get; set; }
    public string DeliveryTerms { get; set; }
    public string PackageAppearance { get; set; }
    /// <summary>
    /// Package count, weight and both dates are nullable, so each can be left unset.
    /// </summary>
    public int? PackageCount { get; set; }
    public decimal? PackageWeight { get; set; }
    public UnitMeasureDataViewModel WeightUnitMeasure { get; set; }
    public string CarrierNote { get; set; }
    public DateOnly? DeliveryDate { get; set; }
    public DateOnly? TransportStartDate { get; set; }
}
