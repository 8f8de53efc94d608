namespace Telvevan.Components.Dialogs;

/// <summary>
/// Returning false from the handler keeps the dialog open.
/// </summary>
public interface IHexeDialogResultRequestHandler
{
    /// <summary>
    /// Called when the dialog specifically requests this result. This method
    /// is called before the dialog is closed, and can prevent the dialog from closing
    /// by returning false.
    /// </summary>
    /// <param name="requestedResult"></param>
    /// <returns></returns>
    Task<bool> OnDialogResultRequestedAsync(HexeDialogResultKind requestedResult);
}

/// <summary>
/// Covariant so content returning a derived type can be read as its base.
/// </summary>
public interface IHexeDialogContentWithResult<out TResult>
{
    TResult GetResult();
}
