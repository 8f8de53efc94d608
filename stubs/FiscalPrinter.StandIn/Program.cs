// Stand-in for the Epson and Custom fiscal printers that Telvevan.Device drives (the devices are not rebuilt).
// Each printer listens on port 80 of its own loopback address, as the drivers build their URLs without a port.
// Usage: FiscalPrinter.StandIn <address>=<epson|custom>:<serial or registration number> ...
//   e.g. FiscalPrinter.StandIn 127.0.0.2=epson:99MEY012345 127.0.0.3=custom:STMTE500271
// Binding port 80 needs root (or CAP_NET_BIND_SERVICE); any 127.0.0.0/8 address works on Linux.
using System.Net;
using FiscalPrinter.StandIn;

var printers = new Dictionary<IPAddress, Printer>();
foreach (var arg in args)
{
    var parts = arg.Split('=', ':');
    if (parts.Length != 3
        || !IPAddress.TryParse(parts[0], out var address)
        || !Enum.TryParse<PrinterKind>(parts[1], ignoreCase: true, out var kind)
        || string.IsNullOrWhiteSpace(parts[2]))
    {
        Console.Error.WriteLine($"Invalid printer '{arg}': expected <address>=<epson|custom>:<serial or registration number>");
        return 2;
    }
    printers[address] = new Printer(address, kind, parts[2]);
}
if (printers.Count == 0)
{
    Console.Error.WriteLine("Usage: FiscalPrinter.StandIn <address>=<epson|custom>:<serial or registration number> ...");
    return 2;
}

var builder = WebApplication.CreateBuilder();
builder.WebHost.ConfigureKestrel(options =>
{
    foreach (var address in printers.Keys)
    {
        options.Listen(address, 80);
    }
});

var app = builder.Build();

app.MapPost("/cgi-bin/fpmate.cgi", async (HttpContext context) =>
{
    if (!TryGetPrinter(context, PrinterKind.Epson, out var printer))
    {
        return Results.NotFound();
    }
    using var reader = new StreamReader(context.Request.Body);
    return Results.Text(EpsonProtocol.Handle(printer, await reader.ReadToEndAsync()), "text/xml; charset=utf-8");
});

app.MapPost("/xml/printer.htm", async (HttpContext context) =>
{
    if (!TryGetPrinter(context, PrinterKind.Custom, out var printer))
    {
        return Results.NotFound();
    }
    if (!CustomProtocol.IsAuthorized(printer, context.Request.Headers.Authorization))
    {
        context.Response.Headers.WWWAuthenticate = "Basic realm=\"printer\"";
        return Results.Unauthorized();
    }
    using var reader = new StreamReader(context.Request.Body);
    return Results.Text(CustomProtocol.Handle(printer, await reader.ReadToEndAsync()), "text/xml; charset=utf-8");
});

foreach (var printer in printers.Values)
{
    app.Logger.LogInformation("{Kind} printer '{Identifier}' on http://{Address}/", printer.Kind, printer.Identifier, printer.Address);
}
await app.RunAsync();
return 0;

// The printer is the one whose address the request came in on; a path of the other protocol is not served.
bool TryGetPrinter(HttpContext context, PrinterKind kind, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out Printer? printer)
{
    var localAddress = context.Connection.LocalIpAddress;
    printer = localAddress != null && printers.TryGetValue(localAddress.IsIPv4MappedToIPv6 ? localAddress.MapToIPv4() : localAddress, out var found) && found.Kind == kind
        ? found
        : null;
    return printer != null;
}
