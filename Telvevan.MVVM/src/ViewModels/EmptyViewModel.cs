namespace Telvevan.MVVM.ViewModels;

/// <summary>Classe con cui è possibile chiedere informazioni non note</summary>
public class EmptyViewModel
{ }
