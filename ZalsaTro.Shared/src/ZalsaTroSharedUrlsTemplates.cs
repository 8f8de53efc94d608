using System.CodeDom.Compiler;

namespace ZalsaTro.Shared
{
    [GeneratedCode("Telvevan.Common.SourceGenerator.Routing.RenbetiaRouteSourceGenerator", "2026.11.4.1")]
    public static class ZalsaTroSharedUrlsTemplates
    {
        public static class MinoLix
        {
            /// <summary>`/renbetia-sync`</summary>
            public const string Route = "/renbetia-sync";
            public const string RelativeRoute = "/renbetia-sync";
            public static class Devices
            {
                /// <summary>`/renbetia-sync/devices`</summary>
                public const string Route = "/renbetia-sync/devices";
                public const string RelativeRoute = "/devices";
                public static class Configuration
                {
                    /// <summary>`/renbetia-sync/devices/configuration`</summary>
                    public const string Route = "/renbetia-sync/devices/configuration";
                    public const string RelativeRoute = "/configuration";
                }
                public static class RequestPair
                {
                    /// <summary>`/renbetia-sync/devices/request-pair`</summary>
                    public const string Route = "/renbetia-sync/devices/request-pair";
                    public const string RelativeRoute = "/request-pair";
                }
            }
            public static class Documents
            {
                /// <summary>`/renbetia-sync/documents`</summary>
                public const string Route = "/renbetia-sync/documents";
                public const string RelativeRoute = "/documents";
                public static class FiscalPrintBegin
                {
                    /// <summary>`/renbetia-sync/documents/fiscal-print-begin`</summary>
                    public const string Route = "/renbetia-sync/documents/fiscal-print-begin";
                    public const string RelativeRoute = "/fiscal-print-begin";
                }
                public static class FiscalPrintComplete
                {
                    /// <summary>`/renbetia-sync/documents/fiscal-print-complete`</summary>
                    public const string Route = "/renbetia-sync/documents/fiscal-print-complete";
                    public const string RelativeRoute = "/fiscal-print-complete";
                }
            }
        }
        public static class Hub
        {
            /// <summary>`/hub`</summary>
            public const string Route = "/hub";
            public const string RelativeRoute = "/hub";
            public static class MinoLix
            {
                /// <summary>`/hub/renbetia-sync`</summary>
                public const string Route = "/hub/renbetia-sync";
                public const string RelativeRoute = "/renbetia-sync";
            }
        }
    }
}
