namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// A page in progress got another address.
    /// </summary>
    public sealed class UrlChangedEventArgs
    {
        public UrlChangedEventArgs(NavigationUri old, NavigationUri @new)
        {
            Old = old;
            New = @new;
        }

        public NavigationUri Old { get; }

        public NavigationUri New { get; }
    }
}
