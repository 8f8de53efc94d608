namespace Telvevan.Components.Sidenavs;

/// <summary>
/// Represents a datamodel for help sidenavs
/// </summary>
public interface IHelpSidenavContentDataProvider
{
    /// <summary>
    /// Returns the datamodel for help sidenavs
    /// </summary>
    HelpSidenavContentData GetHelpSidenavContentData();
}
