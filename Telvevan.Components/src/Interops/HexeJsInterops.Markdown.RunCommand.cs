using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops {

    public static partial class HexeJsInterops {

        public static partial class Markdown {

            private static partial class Native {
                // MarkdownInterops.runCommand(containerElementId: string, commandKey: string, payloadJson: string) => boolean
                [JSImport("MarkdownInterops.runCommand", "Telvevan.Components")]
                [return: JSMarshalAs<JSType.Boolean>]
                public static partial bool RunCommand(
                    [JSMarshalAs<JSType.String>] string containerElementId
                    , [JSMarshalAs<JSType.String>] string commandKey
                    , [JSMarshalAs<JSType.String>] string payloadJson
                );
            }
        }
    }
}
