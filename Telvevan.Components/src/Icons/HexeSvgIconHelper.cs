/*
 * Holds inline SVG flag markup, one constant per supported language, and maps a language value to
 * its flag. Each flag uses the same 48 by 32 view box, so all of them share a 3:2 shape. The
 * shapes are painted in document order, and each later shape covers part of the earlier ones; most
 * flags get their stripes this way rather than by drawing each stripe separately.
 * GetSvgFromLanguageType is the lookup: it returns one of these constants, or null for a language
 * with no flag here.
 */
using Telvevan.Common.Enums;

namespace Telvevan.Components.Icons;

public static class HexeSvgIconHelper
{
    /// <summary>
    /// Green fills the whole box, white covers from x=16 to the right edge, and red covers from
    /// x=32, leaving three vertical bands 16 units wide.
    /// </summary>
    public const string ITALIAN_FLAG = """
                                       <svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 48 32">
                                         <rect fill="#009246" width="48" height="32"/>
                                         <rect fill="#fff" x="16" width="32" height="32"/>
                                         <rect fill="#ce2b37" x="32" width="16" height="32"/>
                                       </svg>
                                       """;

    /// <summary>
    /// Built from filled paths drawn in order: the blue field first, then white and red diagonals,
    /// then the white cross and the narrower red cross over it.
    /// </summary>
    public const string ENGLISH_FLAG = """
                                       <svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 48 32">
                                         <path fill="#012169" d="M0,0h48v32H0V0Z"/>
                                         <path fill="#fff" d="M5.62,0l18.3,12.07L42.15,0h5.85v4.13l-18,11.93,18,11.87v4.07h-6l-18-11.93-17.92,11.93H0v-4l17.93-11.87L0,4.27V0h5.62Z"/>
                                         <path fill="#c8102e" d="M31.8,18.73l16.2,10.6v2.67l-20.33-13.27h4.13ZM18,20.07l.45,2.33-14.4,9.6H0l18-11.93ZM48,0v.2l-18.68,12.53.15-2.93L44.25,0h3.75ZM0,0l17.93,11.73h-4.5L0,2.8V0Z"/>
                                         <path fill="#fff" d="M18.07,0v32h12V0h-12ZM0,10.67v10.67h48v-10.67H0Z"/>
                                         <path fill="#c8102e" d="M0,12.87v6.4h48v-6.4H0ZM20.47,0v32h7.2V0h-7.2Z"/>
                                       </svg>
                                       """;

    /// <summary>
    /// Red fills the box and a yellow band from y=8 with height 16 covers the middle, leaving red
    /// bands 8 high at the top and bottom.
    /// </summary>
    public const string SPANISH_FLAG = """
                                       <svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 48 32">
                                         <rect fill="#aa151b" width="48" height="32"/>
                                         <rect fill="#f1bf00" y="8" width="48" height="16"/>
                                       </svg>
                                       """;

    /// <summary>
    /// Uses the same layering as the Italian flag: a full blue base, white from x=16, red from
    /// x=32.
    /// </summary>
    public const string FRENCH_FLAG = """
                                      <svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 48 32">
                                        <rect fill="#0055a4" width="48" height="32"/>
                                        <rect fill="#fff" x="16" width="32" height="32"/>
                                        <rect fill="#ef4135" x="32" width="16" height="32"/>
                                      </svg>
                                      """;

    /// <summary>
    /// Each later rect starts lower (y=0, 10.67, 21.33) and covers the lower part of the one
    /// before, leaving three horizontal bands about 10.67 high.
    /// </summary>
    public const string GERMAN_FLAG = """
                                      <svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 48 32">
                                        <rect fill="#000" width="48" height="32"/>
                                        <rect fill="#dd0000" y="10.67" width="48" height="32"/>
                                        <rect fill="#ffce00" y="21.33" width="48" height="32"/>
                                      </svg>
                                      """;

    /// <summary>
    /// Uses the same horizontal layering as the German flag, with white, blue and red from top to
    /// bottom.
    /// </summary>
    public const string RUSSIAN_FLAG = """
                                       <svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 48 32">
                                         <rect fill="#fff" width="48" height="32"/>
                                         <rect fill="#0039a6" y="10.67" width="48" height="32"/>
                                         <rect fill="#d52b1e" y="21.33" width="48" height="32"/>
                                       </svg>
                                       """;

    /// <summary>
    /// Languages with no case here get null, so callers must handle a missing flag.
    /// </summary>
    public static string GetSvgFromLanguageType(LanguageType languageType)
    {
        return languageType switch
        {
            LanguageType.Italian => ITALIAN_FLAG,
            LanguageType.English => ENGLISH_FLAG,
            LanguageType.Spanish => SPANISH_FLAG,
            LanguageType.French => FRENCH_FLAG,
            LanguageType.German => GERMAN_FLAG,
            LanguageType.Russian => RUSSIAN_FLAG,
            _ => null
        };
    }
}
