/*
 * Tests the XML-RPC serializer, the XmlSerializer helper types and the multipart parser. Requests
 * are built fluently, written to a stream and read back with LINQ to XML. Responses are parsed
 * from hand-written XML into the nested Receipt and Line types, whose properties are matched by
 * member name or by XmlRpcFieldName. Document drives XmlSerializer through XmlEmptyAsNullable and
 * XmlYesNo, and the multipart test feeds one raw body through two buffer sizes.
 */
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telvevan.Common.Serialization;
using Telvevan.Common.Serialization.Xml;
using Telvevan.Common.Serialization.XmlRpc;

namespace MinoLix.Tests.Common;

public class XmlSerializationTests
{
	/// <summary>
	/// Binding target for XML-RPC structs; its members cover numbers, a boolean, dates, strings, an
	/// array and a nested list of structs.
	/// </summary>
	public class Receipt
	{
		/// <summary>
		/// The response names this member "CODE", so the match on XmlRpcFieldName ignores case.
		/// </summary>
		[XmlRpcFieldName("code")] public int Id { get; set; }
		public decimal Price { get; set; }
		public bool Enabled { get; set; }
		public DateOnly When { get; set; }
		/// <summary>
		/// This member is parsed with this pattern rather than by a default date reading.
		/// </summary>
		[XmlRpcFieldDate("yyyy-MM-dd HH:mm")] public DateTime? At { get; set; }
		public string? Name { get; set; }
		public string[]? Tags { get; set; }
		public List<Line>? Lines { get; set; }
	}

	public class Line
	{
		public string? Text { get; set; }
	}

	public class Document
	{
		public XmlEmptyAsNullable<int> Number { get; set; }
		public XmlEmptyAsNullable<int> Missing { get; set; }
		public XmlYesNo Paid { get; set; }
	}

	private static MemoryStream Utf8(string text) => new(Encoding.UTF8.GetBytes(text));

	[Fact]
	public void XmlRpcRequest_WritesTypedParamsInOrder()
	{
		// AddNumber picks the XML-RPC type from its argument: the int 5 becomes i4, and the long
		// 2L inside the struct becomes i8.
		var request = new XmlRpcRequest("printer.print").AddString("a").AddNumber(5).AddBoolean(true)
			.AddDate(new DateTime(2024, 5, 1, 10, 0, 0))
			.AddStruct(s => s.AddNumber("qty", 2L).AddList("tags", new[] { "x" }));
		using var stream = new MemoryStream();
		XmlRpcSerializer.SerializeRequest(request, stream);

		// The serializer's UTF-8 output may start with a byte order mark, so it is stripped before
		// the text is parsed.
		var call = XDocument.Parse(Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF')).Root!;
		Assert.Equal("printer.print", call.Element("methodName")!.Value);
		// Each param value wraps exactly one typed element, which Single enforces.
		var values = call.Element("params")!.Elements("param").Select(p => p.Element("value")!.Elements().Single()).ToList();
		// A boolean is written as 1, and a DateTime in the compact dateTime.iso8601 form with no
		// offset.
		Assert.Equal(["string:a", "i4:5", "boolean:1", "dateTime.iso8601:20240501T10:00:00"], values.Take(4).Select(v => $"{v.Name}:{v.Value}"));
		var members = values[4].Elements("member").ToDictionary(m => m.Element("name")!.Value, m => m.Element("value")!.Elements().Single());
		Assert.Equal("i8:2", $"{members["qty"].Name}:{members["qty"].Value}");
		Assert.Equal("x", members["tags"].Element("data")!.Element("value")!.Element("string")!.Value);
	}

	[Fact]
	public void XmlRpcRequest_WritesNegativeIntegersWithAnAsciiMinus()
	{
		// A culture whose negative sign is U+2212 would show up in any culture-dependent
		// formatting; the serializer must still write '-'.
		var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NegativeSign = "\u2212";
		var previous = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = culture;
		using var stream = new MemoryStream();
		try
		{
			XmlRpcSerializer.SerializeRequest(new XmlRpcRequest("m").AddNumber(-5).AddNumber(-6L), stream);
		}
		finally
		{
			// Restored in finally, so later code on the same thread keeps its culture even if
			// serialization throws.
			CultureInfo.CurrentCulture = previous;
		}

		var values = XDocument.Parse(Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF')).Root!.Descendants("value").Select(v => v.Value);
		Assert.Equal(["-5", "-6"], values);
	}

	[Fact]
	public void XmlRpcResponse_BindsStructWithConversionsAndReadsFaults()
	{
		// Each member exercises one conversion. An i4 goes to int under an upper-case name, double
		// 12.5 to decimal, int 1 to bool, and the day-first 01/05/2024 to DateOnly 1 May. A string
		// goes to DateTime by the attribute's pattern, and spaces and a line break in a string
		// collapse to "a b". An empty array value becomes "", and an array of structs becomes
		// List<Line>.
		const string ok = """
			<methodResponse><params><param><value><struct>
			<member><name>CODE</name><value><i4>7</i4></value></member>
			<member><name>price</name><value><double>12.5</double></value></member>
			<member><name>enabled</name><value><int>1</int></value></member>
			<member><name>when</name><value><string>01/05/2024</string></value></member>
			<member><name>at</name><value><string>2024-05-01 10:30</string></value></member>
			<member><name>name</name><value><string>  a
			  b </string></value></member>
			<member><name>tags</name><value><array><data><value><string>x</string></value><value/></data></array></value></member>
			<member><name>lines</name><value><array><data><value><struct><member><name>text</name><value><string>t</string></value></member></struct></value></data></array></value></member>
			</struct></value></param></params></methodResponse>
			""";
		var receipt = XmlRpcSerializer.DeserializeResponse<Receipt>(Utf8(ok)).Value;
		Assert.Equal((7, 12.5m, true, new DateOnly(2024, 5, 1), "a b"), (receipt.Id, receipt.Price, receipt.Enabled, receipt.When, receipt.Name));
		Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0), receipt.At!.Value.ToLocalTime());
		Assert.Equal(["x", ""], receipt.Tags!);
		Assert.Equal("t", Assert.Single(receipt.Lines!).Text);

		const string fault = """
			<methodResponse><fault><value><struct>
			<member><name>faultCode</name><value><int>4</int></value></member>
			<member><name>faultString</name><value><string>Too many parameters.</string></value></member>
			</struct></value></fault></methodResponse>
			""";
		var failed = XmlRpcSerializer.DeserializeResponse<Receipt>(Utf8(fault));
		// A fault response fills IsFault, FaultCode and FaultString and leaves Value null.
		Assert.Equal((true, (int?)4, "Too many parameters.", (Receipt?)null), (failed.IsFault, failed.FaultCode, failed.FaultString, failed.Value));
		// A document that is not a methodResponse throws exactly Exception, since Assert.Throws
		// does not accept subclasses.
		Assert.Throws<Exception>(() => XmlRpcSerializer.DeserializeResponse(Utf8("<html><body/></html>")));
	}

	[Fact]
	public void XmlRpcResponse_ReadsUntypedValuesAsStrings()
	{
		// A value with no type element is read as a string.
		const string ok = "<methodResponse><params><param><value><struct><member><name>name</name><value>plain</value></member></struct></value></param></params></methodResponse>";
		Assert.Equal("plain", XmlRpcSerializer.DeserializeResponse<Receipt>(Utf8(ok)).Value.Name);

		// A fault whose value is bare text gives that text as FaultString.
		const string fault = "<methodResponse><fault><value>Too many parameters.</value></fault></methodResponse>";
		Assert.Equal("Too many parameters.", XmlRpcSerializer.DeserializeResponse(Utf8(fault)).FaultString);
	}

	[Fact]
	public void XmlSerializer_WritesEmptyInsteadOfNilAndReadsYesNo()
	{
		var serializer = new XmlSerializer(typeof(Document));
		using var writer = new StringWriter();
		// Missing is left unset, so its element is written empty.
		serializer.Serialize(writer, new Document { Number = 5, Paid = true });
		var root = XDocument.Parse(writer.ToString()).Root!;
		Assert.Equal(("5", "", "Yes"), (root.Element("Number")!.Value, root.Element("Missing")!.Value, root.Element("Paid")!.Value));
		// No xsi:nil attribute may appear on the unset element.
		Assert.Null(root.Element("Missing")!.Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")));

		// Reading accepts "y" as yes and an empty element as no value.
		var read = (Document)serializer.Deserialize(new StringReader("<Document><Number>12</Number><Missing></Missing><Paid>y</Paid></Document>"))!;
		// An empty XmlEmptyAsNullable has no value and converts to 0 as int.
		Assert.Equal((12, false, 0, true), ((int)read.Number, read.Missing.HasValue, (int)read.Missing, (bool)read.Paid));
	}

	[Fact]
	public void MultipartDataParser_KeepsTheBytesOfABinaryFile()
	{
		// Holds CRLF, a lone CR, a lone LF, a NUL and a 255 byte, so any line-ending handling or
		// text decoding would alter it.
		byte[] file = [13, 10, 97, 13, 98, 10, 99, 13, 10, 0, 255, 216, 10];
		// The CRLF after the file belongs to the closing delimiter, not to the file's data.
		byte[] body = [.. Encoding.ASCII.GetBytes("--b\r\nContent-Disposition: form-data; name=\"f\"; filename=\"f.bin\"\r\n\r\n"),
			.. file, .. Encoding.ASCII.GetBytes("\r\n--b--\r\n")];
		// A one-byte buffer also splits each CRLF across two reads.
		foreach (var bufferSize in new[] { 1024, 1 })
		{
			using var result = MultipartDataParser.Parse(new MemoryStream(body), new MultipartDataParserOptions { BufferSize = bufferSize });
			var section = Assert.Single(result.Sections);
			// The section's data is a MemoryStream, whose bytes must equal the file exactly at
			// both buffer sizes.
			Assert.Equal(file, ((MemoryStream)section.Data).ToArray());
		}
	}
}
