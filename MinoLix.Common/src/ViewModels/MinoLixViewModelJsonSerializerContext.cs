namespace MinoLix.Common.ViewModels
{
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.EditEntityResultViewModel<int>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.EditEntityResultViewModel<long>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.EditEntityResultViewModel<long>[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.EditEntityResultViewModel<string>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.UploadFileResultViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.DeleteEntityResultViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.EmptyViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::MinoLix.Common.ViewModels.GetConfigurationResultViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::MinoLix.Common.ViewModels.RequestDevicePairResultViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::MinoLix.Common.ViewModels.HealthResponseViewModel))]
    public partial class MinoLixViewModelJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
