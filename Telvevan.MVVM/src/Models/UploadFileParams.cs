/*
 * Required upload inputs: request context, file name and content stream, each set once at
 * initialization.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Models
{
    public class UploadFileParams
    {
        public required ContextParams ContextParams { get; init; }
        public required string FileName { get; init; }
        public required Stream FileContent { get; init; }
    }
}
