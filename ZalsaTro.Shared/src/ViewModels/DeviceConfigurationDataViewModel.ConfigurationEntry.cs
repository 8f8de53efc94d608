/*
 * Holds one device configuration entry as a key, an optional value and a numeric category, and
 * copies all three into a DeviceConfigurationData DTO.
 */
using ZalsaTro.Business.DTO.Common;

namespace ZalsaTro.Shared.ViewModels;

public class DeviceConfigurationDataViewModel : ViewModel {
    public required string Key { get; set; }
    /// <summary>
    /// Required yet nullable: initializers must assign it, but null is allowed.
    /// </summary>
    public required string? Value { get; set; }
    public required int Category { get; set; }
}

public static class DeviceConfigurationDataViewModelExtensions {
    public static DeviceConfigurationData ToDTO(this DeviceConfigurationDataViewModel vm) => new() {
        Key = vm.Key,
        Value = vm.Value,
        Category = vm.Category,
    };
}
