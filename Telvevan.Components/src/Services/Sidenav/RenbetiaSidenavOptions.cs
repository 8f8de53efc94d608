/*
 * Settings a sidenav opens with: title, subtitle, width string (400px unless set), extra class,
 * button visibility and button texts; the services here override Width.
 */
namespace Telvevan.Components.Services.Sidenav
{
    public class RenbetiaSidenavOptions
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Width { get; set; } = "400px";
        public string Class { get; set; }
        public bool HideNegativeButton { get; set; }
        public bool HidePositiveButton { get; set; }
        public string PositiveButtonText { get; set; }
        public string NegativeButtonText { get; set; }
    }
}
