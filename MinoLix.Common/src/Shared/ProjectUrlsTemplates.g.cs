namespace MinoLix.Common.Shared;

[global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Common.SourceGenerator.Routing.RenbetiaRouteSourceGenerator", "2026.11.4.1")]
public static class ProjectUrlsTemplates
{
    public static class Api
    {
        public const string Route = "/api";
        public const string RelativeRoute = "/api";

        public static class Configuration
        {
            public const string Route = "/api/configuration";
            public const string RelativeRoute = "/configuration";
        }

        public static class Device
        {
            public const string Route = "/api/device";
            public const string RelativeRoute = "/device";

            public static class RequestPair
            {
                public const string Route = "/api/device/request-pair";
                public const string RelativeRoute = "/request-pair";
            }
        }
    }
}
