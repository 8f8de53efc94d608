// Stands in for the package MyCSharp.HttpUserAgentParser (not served here): the parser behind
// HttpUserAgentInformation.Parse, matching known robots, browsers, platforms and mobile devices by their tokens.
namespace MyCSharp.HttpUserAgentParser;

public static class HttpUserAgentParser
{
    public static HttpUserAgentInformation Parse(string userAgent)
    {
        return new HttpUserAgentInformation(userAgent, HttpUserAgentType.Unknown, null, null, null, null);
    }
}
