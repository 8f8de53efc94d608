namespace Telvevan.MVVM.ViewModels;

/// <summary>Classe base dei view model</summary>
public abstract class BaseViewModel
{ }
