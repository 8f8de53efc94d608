/*
 * Parses a multipart body from a seekable stream into top-level headers, a preamble, a list of
 * sections and an epilogue. The static Parse builds a parser, whose constructor skips any byte
 * order mark and creates the nested Reader. TryDetectBoundary then reads header and preamble lines
 * up to the first line starting with "--". TryParseSection repeats until the end delimiter is
 * seen, and whatever follows becomes the epilogue. Header lines are read as decoded text and body
 * lines as raw bytes through one Reader, which re-seeks the stream when it switches between the
 * two. The first failed step ends parsing with a result that carries only the message left in
 * _error.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using CommunityToolkit.HighPerformance;

using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;

namespace Telvevan.Common.Serialization;

/// <summary>
/// Each instance serves a single parse: it keeps boundary, section and header state across one
/// Parse call, and the private constructor is reached only through the static Parse.
/// </summary>
public sealed class MultipartDataParser : IDisposable
{
    /// <summary>
    /// Parse adds this to FileContentTypes when absent, so a section declaring this content type
    /// counts as a file.
    /// </summary>
    private const string DEFAULT_FILE_CONTENT_TYPE = "application/octet-stream";
    /// <summary>
    /// These defaults are used for sections lacking content-type or content-disposition; they fill
    /// only the section properties, and the section's Headers still omits them.
    /// </summary>
    private const string DEFAULT_CONTENT_TYPE = "text/plain";
    private const string DEFAULT_CONTENT_DISPOSITION = "form-data";

    /// <summary>
    /// Set just before each false return and copied into the failed result by the instance Parse.
    /// </summary>
    private string _error;

    /// <summary>
    /// The text form of the delimiter line is compared with decoded section header lines; the byte
    /// forms are compared with raw body lines.
    /// </summary>
    private string _startBoundary;
    private byte[] _startBoundaryBytes;
    private string _endBoundary;
    private byte[] _endBoundaryBytes;
    /// <summary>
    /// Set when a body line equals the end delimiter; it ends the section loop in Parse.
    /// </summary>
    private bool _isReadEndBoundary;

    private readonly MultipartDataParserOptions _options;
    private readonly Encoding _encoding;
    private readonly Reader _reader;

    public static MultipartDataParserResult Parse(Stream stream)
    {
        return Parse(stream, null);
    }

    public static MultipartDataParserResult Parse(Stream stream, MultipartDataParserOptions options)
    {
        // A null options means defaults: UTF-8, a 1024-byte buffer and no BOM detection.
        options ??= new MultipartDataParserOptions();

        // This mutates the caller's options list; the check keeps repeated calls with the same
        // options from adding duplicates.
        if (!options.FileContentTypes.Contains(DEFAULT_FILE_CONTENT_TYPE))
        {
            options.FileContentTypes.Add(DEFAULT_FILE_CONTENT_TYPE);
        }

        // Disposing the parser returns pooled buffers and clears its section list; the result has
        // already been given its own copies.
        using (MultipartDataParser parser = new MultipartDataParser(stream, options))
        {
            return parser.Parse();
        }
    }

    /// <summary>
    /// Holds the top-level headers read before the first delimiter. Keys compare
    /// case-insensitively, so "Content-Type" and "content-type" count as duplicates.
    /// </summary>
    private readonly Dictionary<string, string> _headers = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<MultipartDataParserResultSection> _sections = [];
    /// <summary>
    /// Holds the non-header lines before the first delimiter, joined with Environment.NewLine
    /// rather than the stream's own line breaks.
    /// </summary>
    private readonly StringBuilder _preamble = new();

    /// <summary>
    /// Needs a seekable stream: it seeks to the start, probes four bytes, then seeks to just after
    /// the BOM or back to zero.
    /// </summary>
    private MultipartDataParser(Stream stream, MultipartDataParserOptions options)
    {
        _options = options;
        _encoding = options.Encoding;

        // Parsing always begins at byte zero, whatever the stream's current position.
        stream.Seek(0, SeekOrigin.Begin);

        // Rent can hand back a larger array; only the first four bytes are read and compared.
        byte[] bom = ArrayPool<byte>.Shared.Rent(4);

        int len = stream.Read(bom, 0, 4);
        bool enableSeek = false;

        if (len > 0)
        {
            // Encodings are tried longest preamble first, so a four-byte BOM such as UTF-32 LE (FF
            // FE 00 00) is tested before the two-byte UTF-16 LE one (FF FE) it begins with.
            foreach (Encoding encoding in Encoding.GetEncodings()
                .Select(encodingInfo => encodingInfo.GetEncoding())
                .OrderByDescending(encoding => encoding.Preamble.Length))
            {
                if (encoding.Preamble.Length <= 0) continue;
                if (!encoding.Preamble.SequenceEqual(bom.AsSpan(..encoding.Preamble.Length))) continue;

                // The BOM is skipped whenever it matches; AutoDetectEncoding only decides whether
                // the matched encoding replaces the configured one. Example: EF BB BF moves the
                // stream to byte 3.
                stream.Seek(encoding.Preamble.Length, SeekOrigin.Begin);
                enableSeek = true;

                if (!_options.AutoDetectEncoding) break;

                _encoding = encoding;

                break;
            }
        }

        ArrayPool<byte>.Shared.Return(bom);

        // Without a match, the probe read has moved the stream up to four bytes, so it is rewound.
        if (!enableSeek) stream.Seek(0, SeekOrigin.Begin);

        // The Reader is created after the encoding is settled, since it encodes its CR and LF
        // bytes with it.
        _reader = new Reader(stream, _encoding, options.BufferSize);
    }

    /// <summary>
    /// Section data streams are not disposed here; they move into the result, whose Dispose
    /// releases them.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);

        _reader.Dispose();

        _preamble.Clear();
        _sections.Clear();
    }

    /// <summary>
    /// Boundary detection must come first: it consumes the first delimiter line and sets the
    /// strings and bytes every later step compares against.
    /// </summary>
    private MultipartDataParserResult Parse()
    {
        if (!TryDetectBoundary()) return new MultipartDataParserResult { Error = _error };

        // Each TryParseSection call reads one section's headers and body; the body read sets
        // _isReadEndBoundary when the end delimiter appears.
        while (!_isReadEndBoundary)
        {
            if (!TryParseSection()) return new MultipartDataParserResult { Error = _error };
        }

        string epilogue = null;

        // EndOfStream only reports an empty last buffer fill, so ReadLinesToEnd may still find
        // nothing and leave the epilogue null.
        if (!_reader.EndOfStream)
        {
            epilogue = _reader.ReadLinesToEnd();
        }

        // Sections are copied because Dispose clears the parser's list once this returns; headers
        // go into a fresh case-insensitive dictionary.
        return new MultipartDataParserResult
        {
            IsValid = true,
            Preamble = _preamble.ToString(),
            Epilogue = epilogue,
            Sections = _sections.ToList().AsReadOnly(),
            Headers = _headers.ToDictionary(StringComparer.OrdinalIgnoreCase).AsReadOnly()
        };
    }

    /// <summary>
    /// Tries to parse boundary
    /// </summary>
    /// <returns>True if the boundary was successfully found, otherwise false</returns>
    private bool TryDetectBoundary()
    {
        bool isBoundaryDetected = false;
        ReadOnlySpan<char> boundarySpan;

        // Each pass reads one decoded line: blank lines are skipped, lines containing ':' are
        // headers, a line starting with "--" is the first delimiter, and anything else is
        // preamble.
        while (true)
        {
            string boundary = _reader.ReadLine();

            if (boundary == string.Empty) continue;

            // This is reached when no delimiter line appears before the stream ends.
            if (boundary == null)
            {
                _error = "Unable to determine boundary because either the stream is empty or we reached the end of the stream";

                return false;
            }

            boundarySpan = boundary.AsSpan();

            // The colon test comes before the delimiter test, so a line such as "--a:b" is taken
            // as a header.
            if (boundarySpan.IndexOf(':') != -1)
            {
                // Headers are accepted only before any preamble text.
                if (_preamble.Length > 0)
                {
                    _error = "Headers cannot be declared after preable";

                    return false;
                }

                // The line splits only at its first ':', so a value like "text/html; a=b:c" stays
                // whole; lines that do not give two parts are left out without an error.
                Span<Range> keyValuePairRanges = boundarySpan.Split(':', 2, SpanSplitOptions.RemoveEmptyEntries | SpanSplitOptions.TrimEntries); // header-name ':' SP field-value
                if (keyValuePairRanges.Length == 2)
                {
                    ReadOnlySpan<char> keySpan = boundarySpan[keyValuePairRanges[0]];
                    ReadOnlySpan<char> valueSpan = boundarySpan[keyValuePairRanges[1]];

                    string key = keySpan.ToString();
                    string value = valueSpan.ToString();

                    // A repeated header name, in any letter case, fails the whole parse.
                    if (!_headers.TryAdd(key, value))
                    {
                        _error = $"The content contains duplicated header '{key}'.";

                        return false;
                    }

                    if (!isBoundaryDetected)
                    {
                        if (key.Equals("content-type", StringComparison.OrdinalIgnoreCase))
                        {
                            // Example: "multipart/form-data; boundary="abc"; x=1" gives "abc" in
                            // quotes after the cut at ';'. With two quotes it becomes abc, giving
                            // the delimiters "--abc" and "--abc--".
                            int boundaryStartIdx = valueSpan.IndexOf("boundary=".AsSpan(), StringComparison.OrdinalIgnoreCase);

                            if (boundaryStartIdx != -1)
                            {
                                ReadOnlySpan<char> _boundarySpan = valueSpan[(boundaryStartIdx + "boundary=".Length)..];
                                int _boundaryEndIdx = _boundarySpan.IndexOf(';');
                                if (_boundaryEndIdx != -1) _boundarySpan = _boundarySpan[.._boundaryEndIdx];
                                // A value with one quote or more than two is rejected, which
                                // leaves the boundary to be taken from the first delimiter line.
                                int _boundaryQuotesCount = ReadOnlySpanExtensions.Count(_boundarySpan, '"');

                                if (_boundaryQuotesCount is 0 or 2)
                                {
                                    _boundarySpan = _boundarySpan.Trim('"').Trim();
                                    if (!_boundarySpan.IsEmpty)
                                    {
                                        SetBoundary(_boundarySpan);
                                        isBoundaryDetected = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (boundarySpan.StartsWith("--".AsSpan()))
            {
                // The delimiter line is consumed here, so section parsing starts on the first
                // header line of the first section.
                break;
            }
            else
            {
                if (_preamble.Length > 0)
                {
                    _preamble.Append(Environment.NewLine);
                }

                _preamble.Append(boundary);
            }
        }

        // Without a boundary from a header, the first delimiter line supplies it: "--abc" and
        // "--abc--" both give abc.
        if (!isBoundaryDetected)
        {
            boundarySpan = boundarySpan[2..];
            if (boundarySpan.EndsWith("--".AsSpan()))
            {
                boundarySpan = boundarySpan[..^2];
            }

            SetBoundary(boundarySpan);
            isBoundaryDetected = true;
        }

        return isBoundaryDetected;
    }

    /// <summary>
    /// Reads header lines up to the blank line, then the body up to the next delimiter, and appends
    /// one section; false leaves _error set.
    /// </summary>
    private bool TryParseSection()
    {
        string line;
        Dictionary<string, string> sectionHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // A blank line ends the headers, so a section with no headers starts directly with the
        // blank line.
        while ((line = _reader.ReadLine()) != string.Empty) // Expect CRLF
        {
            if (line == null)
            {
                _error = "Unexpected end of stream";

                return false;
            }

            // A delimiter before the blank line means the section never reached its body.
            if (line == _startBoundary || line == _endBoundary)
            {
                _error = "Unexpected end of section";

                return false;
            }

            // The header and its parameters land in one dictionary: "Content-Disposition:
            // form-data; name="f"; filename="a.txt"" gives content-disposition=form-data, name=f
            // and filename=a.txt.
            IEnumerable<string> keyValuePairs = SplitBySemicolonIgnoringSemicolonsInQuotes(line);

            foreach (string keyValuePair in keyValuePairs)
            {
                ReadOnlySpan<char> keyValuePairSpan = keyValuePair.AsSpan();

                // Each piece splits at its first ':' or '=', so "filename*=UTF-8''a%20b" keeps
                // everything after the first '=' as its value; a piece with an empty key or value
                // is ignored.
                Span<Range> keyValuePairRange =
                    keyValuePairSpan.Split([':', '='], 2, SpanSplitOptions.RemoveEmptyEntries | SpanSplitOptions.TrimEntries); // header-name ':' parameter '=' ["]token["]

                if (keyValuePairRange.Length == 2)
                {
                    ReadOnlySpan<char> keySpan = keyValuePairSpan[keyValuePairRange[0]];
                    ReadOnlySpan<char> valueSpan = keyValuePairSpan[keyValuePairRange[1]];

                    // Every double quote is removed, including any inside the value, not just the
                    // surrounding pair.
                    string key = keySpan.ToString().Replace("\"", null);
                    string value = valueSpan.ToString().Replace("\"", null);

                    // A parameter colliding with a header or parameter of the same name fails the
                    // section.
                    if (!sectionHeaders.TryAdd(key, value))
                    {
                        _error = $"Duplicate header '{key}' in a section";

                        return false;
                    }
                }
            }
        }

        string name = sectionHeaders.GetValueOrDefault("name");
        string fileName = sectionHeaders.GetValueOrDefault("filename");
        string fileNameRFC5987 = sectionHeaders.GetValueOrDefault("filename*");

        string contentType = sectionHeaders.GetValueOrDefault("content-type", DEFAULT_CONTENT_TYPE);
        string contentDisposition = sectionHeaders.GetValueOrDefault("content-disposition", DEFAULT_CONTENT_DISPOSITION);

        // A non-empty filename* value, decoded by StringHelper.RFC5987Decode, replaces the plain
        // filename.
        if (!string.IsNullOrEmpty(fileNameRFC5987))
        {
            fileName = StringHelper.RFC5987Decode(fileNameRFC5987);
        }

        // On failure the body stream has already been disposed, and nothing is added.
        if (!TryParseSectionBody(out MemoryStream data))
        {
            return false;
        }

        // File is tested before Parameter, so a section with both name and filename is a File; a
        // section with no headers is Unknown.
        _sections.Add(new MultipartDataParserResultSection
        {
            Data = data,
            Type = IsSectionBodyFile(sectionHeaders) ? MultipartDataParserResultSectionType.File :
                IsSectionBodyParameter(sectionHeaders) ? MultipartDataParserResultSectionType.Parameter :
                MultipartDataParserResultSectionType.Unknown,
            ContentType = contentType,
            Name = name,
            FileName = GetFileName(fileName),
            ContentDisposition = contentDisposition,
            Headers = sectionHeaders.AsReadOnly()
        });

        return true;
    }

    /// <summary>
    /// Splits on ';' outside double quotes; each quote toggles the state and is kept in the output.
    /// Example: "a; b="x;y"" yields "a" and " b="x;y"". At least one piece is always yielded, an
    /// empty one for an empty line, and an unmatched quote keeps the rest of the line together.
    /// </summary>
    private static IEnumerable<string> SplitBySemicolonIgnoringSemicolonsInQuotes(string line)
    {
        bool inQuotes = false;
        StringBuilder workingString = new StringBuilder();

        foreach (char character in line)
        {
            if (character == '"')
            {
                inQuotes = !inQuotes;
            }

            if (character == ';' && !inQuotes)
            {
                yield return workingString.ToString();
                workingString.Clear();
            }
            else
            {
                workingString.Append(character);
            }
        }

        yield return workingString.ToString();
    }

    /// <summary>
    /// Collects raw body bytes line by line until a line equals a delimiter exactly; a delimiter
    /// line with trailing spaces or other text is kept as body data.
    /// </summary>
    private bool TryParseSectionBody([NotNullWhen(true)] out MemoryStream dataStream)
    {
        dataStream = new MemoryStream();
        byte[]? newLineBytes = null;

        while (true)
        {
            byte[] bytes = _reader.ReadLineBytes();

            // A null line means the stream ended before any delimiter, which fails the section.
            if (bytes == null)
            {
                _error = "Unexpected end of stream. Is there an end boundary?";

                dataStream.Dispose();
                dataStream = null;

                return false;
            }

            ReadOnlySpan<byte> bytesSpan = bytes.AsSpan();

            // Example: the body "ab\r\ncd\r\n--abc--" writes "ab", then CRLF and "cd", giving
            // "ab\r\ncd", and marks the end.
            if (bytesSpan.SequenceEqual(_endBoundaryBytes))
            {
                _isReadEndBoundary = true;
                break;
            }

            // The next section's delimiter ends this body, and the loop in Parse then reads that
            // section.
            if (bytesSpan.SequenceEqual(_startBoundaryBytes))
            {
                break;
            }

            // A line's own line break goes back only when another body line follows, since the
            // line break before a boundary belongs to the boundary.
            if (newLineBytes != null && !_options.InlineContent)
            {
                dataStream.Write(newLineBytes);
            }

            dataStream.Write(bytesSpan);
            // Kept for the next pass; it is empty when the line ended the stream.
            newLineBytes = _reader.LastNewLineBytes;
        }

        // Rewound so the consumer reads the body from its start.
        dataStream.Seek(0, SeekOrigin.Begin);

        return true;
    }

    /// <summary>
    /// True for any section carrying a name entry; it is asked only when IsSectionBodyFile has
    /// returned false.
    /// </summary>
    private static bool IsSectionBodyParameter(in Dictionary<string, string> headers)
    {
        if (headers.Count == 0) return false;

        if (headers.ContainsKey("name"))
        {
            return true;
        }

        return false;
    }

    private bool IsSectionBodyFile(in Dictionary<string, string> headers)
    {
        if (headers.Count == 0) return false;

        // filename set OR
        // filename* set OR
        // content-type set to one of the file content types OR
        // name not set
        if (headers.ContainsKey("filename") || headers.ContainsKey("filename*"))
        {
            return true;
        }

        // The content type must match a FileContentTypes entry exactly, including letter case,
        // because List.Contains compares strings ordinally.
        if (headers.TryGetValue("content-type", out string contentType) && _options.FileContentTypes.Contains(contentType))
        {
            return true;
        }

        if (!headers.ContainsKey("name"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds both delimiters in the parser's encoding so their bytes line up with raw body lines;
    /// surrounding whitespace is trimmed.
    /// </summary>
    private void SetBoundary(in ReadOnlySpan<char> boundary)
    {
        _startBoundary = "--" + new string(boundary.Trim());
        _startBoundaryBytes = _encoding.GetBytes(_startBoundary);

        _endBoundary = _startBoundary + "--";
        _endBoundaryBytes = _encoding.GetBytes(_endBoundary);
    }

    /// <summary>
    /// OSes do not restrict the usage of "path-breaking" symbols
    /// For example, URLs on *nix systems contains tons of them
    /// If we pass fileName headers as they are, malicious users
    /// will get an opportunity to break file path
    /// </summary>
    internal static string GetFileName(string filename)
    {
        // A null or empty name gives null.
        if (string.IsNullOrEmpty(filename)) return null;

        ReadOnlySpan<char> filenameSpan = filename.AsSpan();

        // Keeps the text after the last '/' or '\': "C:\dir\a.txt" and "../a.txt" both give
        // "a.txt", while "dir/" gives an empty string, not null.
        int pathSeparatorIdx = filenameSpan.LastIndexOfAny(['/', '\\']);
        if (pathSeparatorIdx >= 0)
        {
            return new string(filenameSpan[(pathSeparatorIdx + 1)..]);
        }

        return filename;
    }

    /// <summary>
    /// A line reader with two modes sharing one position pair: ReadLine decodes characters, while
    /// ReadLineBytes and ReadLinesToEnd return raw bytes. Only one pooled buffer is live at a time;
    /// switching modes returns it and re-seeks the base stream to the first unconsumed byte.
    /// </summary>
    private sealed class Reader : IDisposable
    {
        /// <summary>
        /// These index whichever buffer is live; the unread data is the range between position and
        /// length.
        /// </summary>
        private int _bufferPosition;
        private int _bufferLength;
        /// <summary>
        /// The base-stream position before the last character fill; ReadByteBuffer uses it to find
        /// where the consumed characters end.
        /// </summary>
        private long _bufferCharStreamPosition;
        private char[] _bufferChar;
        private byte[] _bufferByte;

        /// <summary>
        /// CR, LF and CRLF as bytes of the reader's encoding (for example 0D 00 for CR in UTF-16
        /// LE), so line breaks in multi-byte encodings are matched whole.
        /// </summary>
        private readonly byte[] _newLineRBytes;
        private readonly byte[] _newLineNBytes;
        private readonly byte[] _newLineRNBytes;

        private readonly int _bufferSize;
        private readonly Encoding _encoding;
        private readonly BinaryReader _binaryReader;

        public Reader(Stream stream, Encoding encoding, int bufferSize)
        {
            _newLineRBytes = encoding.GetBytes(['\r']);
            _newLineNBytes = encoding.GetBytes(['\n']);
            _newLineRNBytes = encoding.GetBytes(['\r', '\n']);

            _bufferSize = bufferSize;
            _encoding = encoding;
            // leaveOpen is true, so disposing the reader leaves the caller's stream open.
            _binaryReader = new BinaryReader(stream, encoding, true);
        }

        /// <summary>
        /// This only says whether the last buffer fill read nothing; a buffer that is fully
        /// consumed but not yet refilled still reports false.
        /// </summary>
        public bool EndOfStream => _bufferLength == 0;

        /// <summary>
        /// The base-stream position runs ahead of the consumed data by whatever is still buffered.
        /// </summary>
        public long Position => _binaryReader.BaseStream.Position;

        /// <summary>
        /// The CR, LF or CRLF bytes that the last ReadLineBytes consumed, empty when its line ended
        /// the stream.
        /// </summary>
        public byte[] LastNewLineBytes { get; private set; } = [];

        public void Dispose()
        {
            if (_bufferChar != null) ArrayPool<char>.Shared.Return(_bufferChar);
            if (_bufferByte != null) ArrayPool<byte>.Shared.Return(_bufferByte);

            _binaryReader.Dispose();
        }

        /// <summary>
        /// Moves the base stream directly, without resetting the buffers.
        /// </summary>
        public long Seek(int position, SeekOrigin seekOrigin)
        {
            return _binaryReader.BaseStream.Seek(position, seekOrigin);
        }

        /// <summary>
        /// Returns the next line's bytes without its break and records the break in
        /// LastNewLineBytes; it returns null when nothing is left. A final line without a break is
        /// still returned.
        /// </summary>
        public byte[] ReadLineBytes()
        {
            if (!ReadByteBuffer()) return null;

            byte[] stack = null;
            int stackLength = 0;
            LastNewLineBytes = [];

            while (true)
            {
                ReadOnlySpan<byte> bufferSpan = _bufferByte
                    .AsSpan()[_bufferPosition.._bufferLength];

                // Both breaks are searched so that the earlier one ends the line: in "a\nb\r" the
                // LF wins.
                int newLineRIdx = SequenceHelper.Search<byte>(in bufferSpan, _newLineRBytes);
                int newLineNIdx = SequenceHelper.Search<byte>(in bufferSpan, _newLineNBytes);

                if (newLineRIdx >= 0 || newLineNIdx >= 0)
                {
                    bool isNewLineR = newLineRIdx >= 0 && (newLineNIdx < 0 || newLineRIdx < newLineNIdx);
                    int resultLength = isNewLineR ? newLineRIdx : newLineNIdx;

                    // Consumes the line and its break; a CR followed directly by LF in the same
                    // buffer is consumed as one CRLF just below.
                    _bufferPosition += resultLength + (isNewLineR ? _newLineRBytes.Length : _newLineNBytes.Length);
                    LastNewLineBytes = isNewLineR ? _newLineRBytes : _newLineNBytes;

                    if (isNewLineR && newLineNIdx == newLineRIdx + _newLineRBytes.Length)
                    {
                        _bufferPosition += _newLineNBytes.Length; // \r\n signature
                        LastNewLineBytes = _newLineRNBytes;
                    }

                    byte[] result;

                    // A line that fits in one buffer is copied straight out; otherwise the pooled
                    // stack holds the earlier pieces and goes back to the pool after joining.
                    if (stack == null)
                    {
                        result = GC.AllocateUninitializedArray<byte>(resultLength);
                        bufferSpan[..resultLength].CopyTo(result);
                    }
                    else
                    {
                        result = GC.AllocateUninitializedArray<byte>(stackLength + resultLength);
                        stack.AsSpan(..stackLength).CopyTo(result);
                        bufferSpan[..resultLength].CopyTo(result.AsSpan(stackLength));

                        ArrayPool<byte>.Shared.Return(stack);
                    }

                    // A CR at the very end of the buffer may be the first half of a CRLF split
                    // across fills. The next buffer is loaded and checked for the LF, so it does
                    // not surface later as an empty line.
                    if (isNewLineR && newLineNIdx == -1 && _bufferPosition >= _bufferLength)
                    {
                        // There can be \r\n signature

                        if (ReadByteBuffer())
                        {
                            if (SequenceHelper.Search<byte>(_bufferByte, _newLineNBytes, _newLineNBytes.Length) >= 0)
                            {
                                // There is an \r\n signature
                                _bufferPosition += _newLineNBytes.Length; // Skipping \n because we have read it
                                LastNewLineBytes = _newLineRNBytes;
                            }
                        }
                    }

                    return result;
                }

                // With no break in the buffer, the whole rest moves into the stack and the next
                // fill continues the line.
                _bufferPosition += bufferSpan.Length;

                if (stack == null)
                {
                    stack = RentBuffer<byte>(bufferSpan.Length);
                }
                else
                {
                    // ArrayPool may return more than was asked, so growth is needed only when the
                    // free space is short.
                    if (stack.Length - stackLength < bufferSpan.Length)
                    {
                        byte[] stackBigger = RentBuffer<byte>(stackLength + bufferSpan.Length);
                        stack.AsSpan(..stackLength).CopyTo(stackBigger);

                        ArrayPool<byte>.Shared.Return(stack);
                        stack = stackBigger;
                    }
                }

                bufferSpan.CopyTo(stack.AsSpan(stackLength));
                stackLength += bufferSpan.Length;

                // At the end of the stream the loop exits, and the accumulated bytes become the
                // last line.
                if (!ReadByteBuffer())
                    break;
            }

            if (stack != null)
            {
                byte[] result = GC.AllocateUninitializedArray<byte>(stackLength);
                stack.AsSpan(..stackLength).CopyTo(result);

                ArrayPool<byte>.Shared.Return(stack);

                return result;
            }

            return null;
        }

        /// <summary>
        /// Uses the same scheme as ReadLineBytes on decoded characters; it accepts CR, LF or CRLF
        /// and returns null only when nothing is left.
        /// </summary>
        public string ReadLine()
        {
            if (!ReadCharBuffer()) return null;

            char[] stack = null;
            int stackLength = 0;

            while (true)
            {
                ReadOnlySpan<char> bufferSpan = _bufferChar
                    .AsSpan()[_bufferPosition.._bufferLength];

                int newLineIdx = bufferSpan.IndexOfAny('\n', '\r');

                if (newLineIdx >= 0)
                {
                    // Skips one break character here; the LF of a CRLF is skipped below.
                    _bufferPosition += (newLineIdx + 1);

                    string result;

                    if (stack == null)
                    {
                        result = bufferSpan[..newLineIdx].ToString();
                    }
                    else
                    {
                        result = string.Concat((ReadOnlySpan<char>)stack.AsSpan(..stackLength), bufferSpan[..newLineIdx]);
                        ArrayPool<char>.Shared.Return(stack);
                    }

                    if (bufferSpan[newLineIdx] == '\r')
                    {
                        // A CR ending the buffer triggers a refill, so an LF at the start of the
                        // next buffer is still paired with it.
                        if (newLineIdx + 1 >= bufferSpan.Length && ReadCharBuffer())
                        {
                            if (_bufferChar[_bufferPosition] == '\n') // Unix OR Windows
                            {
                                _bufferPosition++;
                            }
                        }
                        else if (newLineIdx + 1 < bufferSpan.Length && bufferSpan[newLineIdx + 1] == '\n') // Unix OR Windows
                        {
                            _bufferPosition++;
                        }
                    }

                    return result;
                }

                // A line longer than the buffer is gathered in a pooled array until a break or the
                // end of the stream.
                _bufferPosition += bufferSpan.Length;

                if (stack == null)
                {
                    stack = RentBuffer<char>(bufferSpan.Length);
                }
                else
                {
                    if (stack.Length - stackLength < bufferSpan.Length)
                    {
                        char[] stackBigger = RentBuffer<char>(stackLength + bufferSpan.Length);
                        stack.AsSpan(0, stackLength).CopyTo(stackBigger);

                        ArrayPool<char>.Shared.Return(stack);
                        stack = stackBigger;
                    }
                }

                bufferSpan.CopyTo(stack.AsSpan(stackLength));
                stackLength += bufferSpan.Length;

                if (!ReadCharBuffer())
                    break;
            }

            if (stack != null)
            {
                string result = new string(stack, 0, stackLength);
                ArrayPool<char>.Shared.Return(stack);

                return result;
            }

            return null;
        }

        /// <summary>
        /// Returns all remaining bytes decoded as one string, line breaks included, or null when
        /// none remain.
        /// </summary>
        public string ReadLinesToEnd()
        {
            if (!ReadByteBuffer()) return null;

            // The initial capacity is the base stream's remaining length; the bytes already
            // buffered come on top of that, and the MemoryStream grows for them.
            using (MemoryStream memoryStream = new MemoryStream((int)(_binaryReader.BaseStream.Length -
                                                                      _binaryReader.BaseStream.Position)))
            {
                while (true)
                {
                    ReadOnlySpan<byte> bufferSpan = _bufferByte
                        .AsSpan()[_bufferPosition.._bufferLength];

                    memoryStream.Write(bufferSpan);

                    _bufferPosition += bufferSpan.Length;

                    if (!ReadByteBuffer())
                        break;
                }

                if (memoryStream.Length > 0)
                {
                    // Decoding once after collecting everything keeps multi-byte characters intact
                    // when they straddle buffer fills. GetBuffer avoids a copy and is sliced to
                    // Length because its array can be longer.
                    return _encoding.GetString(memoryStream.GetBuffer().AsSpan(..(int)memoryStream.Length));
                }
            }

            return null;
        }

        /// <summary>
        /// Switches to or refills the character buffer; it returns true while unread characters
        /// remain or a fill yields some.
        /// </summary>
        private bool ReadCharBuffer()
        {
            if (_bufferByte != null) // This means that read by ReadByteBuffer()
            {
                // The byte buffer's unread tail was the last data read from the base stream, so
                // stepping back by its length puts the stream at the first unconsumed byte.
                int moveBackBytes = _bufferLength - _bufferPosition;
                _binaryReader.BaseStream.Seek(-moveBackBytes, SeekOrigin.Current);

                ArrayPool<byte>.Shared.Return(_bufferByte);
                _bufferByte = null;

                _bufferPosition = 0;
                _bufferLength = 0;
            }

            _bufferChar ??= RentBuffer<char>(_bufferSize);

            if (_bufferPosition < _bufferLength)
            {
                return true;
            }

            _bufferPosition = 0;
            // Recorded before the fill, so a later switch to bytes can count the consumed
            // characters from here.
            _bufferCharStreamPosition = _binaryReader.BaseStream.Position;
            _bufferLength = _binaryReader.Read(_bufferChar, 0, _bufferSize);

            return _bufferLength > 0;
        }

        /// <summary>
        /// The byte-mode counterpart of ReadCharBuffer: it switches to or refills the byte buffer.
        /// </summary>
        private bool ReadByteBuffer()
        {
            if (_bufferChar != null) // This means that read by ReadCharBuffer()
            {
                // The stream goes back to where the char buffer was read, plus the bytes of the chars
                // already consumed (boundary and header text), so unread bytes that the encoding
                // does not round-trip, such as a binary file's, are read again as they are.
                int consumedBytes = _encoding.GetByteCount(_bufferChar, 0, _bufferPosition);
                // Example: characters filled at stream position 3 after a UTF-8 BOM, with
                // "--abc\r\n" (7 characters, 7 bytes) consumed, resume at byte 10.
                _binaryReader.BaseStream.Seek(_bufferCharStreamPosition + consumedBytes, SeekOrigin.Begin);

                ArrayPool<char>.Shared.Return(_bufferChar);
                _bufferChar = null;

                _bufferPosition = 0;
                _bufferLength = 0;
            }

            _bufferByte ??= RentBuffer<byte>(_bufferSize);

            if (_bufferPosition < _bufferLength)
            {
                return true;
            }

            _bufferPosition = 0;
            _bufferLength = _binaryReader.Read(_bufferByte, 0, _bufferSize);

            return _bufferLength > 0;
        }

        private static T[] RentBuffer<T>(int size)
        {
            const int bufferSignificantDigits = 128;

            // Rounds up to the next multiple of 128 above the request: 1024 becomes 1152, 100
            // becomes 128, and 128 becomes 256. Reads still use only _bufferSize elements.
            size = (size + bufferSignificantDigits) / bufferSignificantDigits * bufferSignificantDigits;

            return ArrayPool<T>.Shared.Rent(size);
        }
    }
}
