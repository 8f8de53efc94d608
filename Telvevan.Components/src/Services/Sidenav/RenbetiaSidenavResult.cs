/*
 * Carries how a sidenav closed and, on positive close, its data.
 */
namespace Telvevan.Components.Services.Sidenav
{
    public class RenbetiaSidenavResult<T>
    {
        public HexeSidenavResultKind Kind { get; set; }
        public T Data { get; set; }
    }
}
