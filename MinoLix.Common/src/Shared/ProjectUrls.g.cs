namespace MinoLix.Common.Shared;

[global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Common.SourceGenerator.Routing.RenbetiaRouteSourceGenerator", "2026.11.4.1")]
public static class ProjectUrls
{
    public static global::MinoLix.Common.Shared.ProjectUrlsNodes.ApiTemplateNode Api => default;
}
