using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;

// ReSharper disable IdentifierTypo
// ReSharper disable ConvertTypeCheckToNullCheck
// ReSharper disable UseCollectionExpression
// ReSharper disable ReplaceNegatedIsPatternWithIs
// ReSharper disable RedundantIfElseBlock

namespace Telvevan.Common.Serialization.XmlRpc;

/// <summary>Provides method to serialize/deserialize XML-RPC requests/responses</summary>
public static class XmlRpcSerializer
{
    /// <summary>Gets the default value of maximum characters admitted within an XML document to resolve an XML response</summary>
    /// <remarks>The value is ~10MB, which should be appropriate for most use case. Override this value if you have a larger response</remarks>
    public const long DEFAULT_MAX_CHARACTERS_IN_DOCUMENT = 10 * 1024 * 1024;

    /// <summary>Gets the default value of maximum characters of external entities within an XML document to resolve an XML response</summary>
    /// <remarks>The value is ~1MB, which should be appropriate for most use case. Override this value if you have a larger response</remarks>
    public const long DEFAULT_MAX_CHARACTERS_FROM_ENTITIES = 1024 * 1024;

    /// <summary>Represents a temporary obj used to cache information about "[XmlRpcFieldX]" attributes applied to some objects properties</summary>
    private sealed class XmlRpcBindPropertyInfo(PropertyInfo propertyInfo)
    {
        /// <summary>Target .NET <see cref="PropertyInfo"/></summary>
        public PropertyInfo PropertyInfo { get; } = propertyInfo;

        /// <summary>XML-RPC field name</summary>
        public string FieldName { get; set; }

        /// <summary>Indicates if the XML-RPC needs to be ignored when serializing/deserializing</summary>
        public bool IsToIgnore { get; set; }

        /// <summary>In case of date/datetime XML-RPC they can be serialized using different formats, this information is used to keep track of them</summary>
        public XmlRpcDateFieldInfo DateFieldInfo { get; set; }

        /// <summary>Use the proper represented implementation of <see cref="PropertyInfo"/> to set <paramref name="value"/> of given <paramref name="instance"/> based on <see cref="DateFieldInfo"/> <c>nullable</c> if necessary</summary>
        /// <param name="instance">The object still to be initialized with target <paramref name="value"/></param>
        /// <param name="value">The value to be assigned to the object instance</param>
        public void SetValue(object instance, object value)
        {
            // we want to try to convert in case of nullable type
            var propertyType = PropertyInfo.PropertyType;

            // For a Nullable property such as DateTime?, conversion targets the underlying type,
            // so the same rules apply to nullable and non-nullable properties.
            if (ObjectHelper.IsNullableType(PropertyInfo.PropertyType, out var elementNullableType))
                propertyType = elementNullableType;

            if (propertyType == typeof(DateOnly))
            {
                // Wire values can arrive as DateTime, string or int, depending on how the peer
                // encoded the date. Each shape is converted to DateOnly. Any other shape is passed
                // through unchanged to PropertyInfo.SetValue.
                if (value is DateTime dateTime)
                    value = dateTime.ToDateOnly();

                else if (value is string stringValue)
                    value = DateOnly.ParseExact(stringValue, DateFieldInfo?.Format ?? "dd/MM/yyyy", CultureInfo.InvariantCulture, DateFieldInfo?.DateTimeStyles ?? DateTimeStyles.None);

                else if (value is int intValue)
                    value = DateTimeHelper.FromUnixTimeSeconds((int)value).ToDateOnly();
            }
            else if (propertyType == typeof(DateTime))
            {
                // DateOnly becomes midnight UTC. Parsed strings are converted with
                // ToUniversalTime, so every branch yields a UTC-oriented DateTime.
                if (value is DateOnly dateOnly)
                    value = dateOnly.ToDateTime(TimeOnly.MinValue, DateTimeKind.Utc);

                else if (value is string stringValue)
                    value = DateTime.ParseExact(stringValue, DateFieldInfo?.Format ?? "yyyyMMdd\\THH\\:mm\\:ss", CultureInfo.InvariantCulture, DateFieldInfo?.DateTimeStyles ?? DateTimeStyles.None).ToUniversalTime();

                else if (value is int intValue)
                    value = DateTimeHelper.FromUnixTimeSeconds((int)value);
            }
            else if (propertyType == typeof(decimal))
            {
                // XML-RPC has no decimal type, so a double such as 12.5 is converted to 12.5m
                // through NumberHelper. Strings are parsed with the Currency style under the
                // invariant culture.
                if (value is double doubleValue)
                    value = NumberHelper.ToDecimal(doubleValue);

                else if (value is string stringValue)
                    value = decimal.Parse(stringValue, NumberStyles.Currency, CultureInfo.InvariantCulture);
            }
            else if (propertyType == typeof(float))
            {
                // A double narrowed to float can lose precision. For example, 0.1 becomes roughly
                // 0.1f.
                if (value is double doubleValue)
                    value = (float)doubleValue;

                else if (value is string stringValue)
                    value = float.Parse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else if (propertyType == typeof(double))
            {
                // Only strings are parsed here. A wire double is already the right type and is
                // assigned directly.
                if (value is string stringValue)
                    value = double.Parse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else if (propertyType == typeof(bool))
            {
                // Only the int 1 maps to true. Any other integer, such as 2 or -1, becomes false.
                if (value is int intValue)
                    value = intValue == 1;
            }
            else if (propertyType == typeof(string))
            {
                // Nel caso di default di elementi booleani possiamo ricevere int oppure stringhe ('1' casting errato) 
                var stringValue = value?.ToString();

                // Runs of whitespace are collapsed to a single space and the result is trimmed.
                // For example, "a \n  b " becomes "a b". Null and empty values are left as they
                // are.
                if (!string.IsNullOrEmpty(stringValue))
                    stringValue = StringHelper.WhitespaceRegex().Replace(stringValue, " ").Trim();

                // Non-string wire values, such as an int or a bool, end up here as their ToString
                // text.
                value = stringValue;
            }
            else if (ObjectHelper.IsEnumType(propertyType))
            {
                // Enum.ToObject accepts the integral wire value. For example, 2 maps to the enum
                // member whose value is 2.
                value = Enum.ToObject(propertyType, value);
            }

            // If no branch above converted the value, it must already be assignable to the
            // property type, otherwise SetValue throws. The caller wraps that exception with the
            // property name.
            PropertyInfo.SetValue(instance, value);
        }
    }

    /// <summary>
    /// Caches per target type the bound-property metadata built by reflection. It is shared across
    /// threads, hence ConcurrentDictionary.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, XmlRpcBindPropertyInfo[]> _objectsXmlRpcBindPropertiesInfo = new();

    /// <summary>
    /// An array value is bound to properties by position, and a struct value by field name. Any
    /// other value shape leaves the target untouched.
    /// </summary>
    internal static void BindXmlRpcValue<T>(object xmlRpcObject, object targetObject) where T : class
    {
        // get properties of type of a reference object
        var objectTypeXmlRpcBindPropertiesInfo = GetXmlRpcPropertiesInfo(targetObject.GetType());

        if (xmlRpcObject is IList<object> xmlRpcList)
            BindXmlRpcList<T>(xmlRpcList, objectTypeXmlRpcBindPropertiesInfo, targetObject);

        else if (xmlRpcObject is IDictionary<string, object> xmlRpcStruct)
            BindXmlRpcStruct<T>(xmlRpcStruct, objectTypeXmlRpcBindPropertiesInfo, targetObject);
    }

    /// <summary>
    /// Every failure is rethrown wrapped with both the .NET property name and the XML-RPC field
    /// name, so nested binding errors form a chain that points to the failing member.
    /// </summary>
    private static void SetValueOfPropertyFromRpcValue<T>(object xmlRpcValue, in XmlRpcBindPropertyInfo xmlRpcBindPropertyInfo, object objectInstance) where T : class
    {
        try
        {
            // A property typed exactly Dictionary<string, object> receives the raw struct
            // unchanged. The struct produced by ReadValue uses case-insensitive keys.
            if (xmlRpcBindPropertyInfo.PropertyInfo.PropertyType == typeof(Dictionary<string, object>))
            {
                xmlRpcBindPropertyInfo.PropertyInfo.SetValue(objectInstance, xmlRpcValue);
            }
            else if (ObjectHelper.IsCollectionType(xmlRpcBindPropertyInfo.PropertyInfo.PropertyType, out var collectionType, out var elementType) ||
                     ObjectHelper.IsArrayType(xmlRpcBindPropertyInfo.PropertyInfo.PropertyType, out elementType))
            {
                // A collection or array property requires the wire value to be an array. A struct
                // or scalar here throws.
                if (xmlRpcValue is not IList<object> enumerableValues)
                    throw new InvalidOperationException($"Expected to bind a list for field '{xmlRpcBindPropertyInfo.FieldName}' but not found a list in XML-RPC value");

                // we check if this targeting value is IList or Array
                Action<object, int> addAction;

                // For a collection type, the instance is created and assigned before it is filled.
                // Items are then added through its public Add method via reflection.
                if (collectionType is not null)
                {
                    var collectionInstance = Activator.CreateInstance(xmlRpcBindPropertyInfo.PropertyInfo.PropertyType);
                    xmlRpcBindPropertyInfo.PropertyInfo.SetValue(objectInstance, collectionInstance);

                    var addMethodInfo = xmlRpcBindPropertyInfo.PropertyInfo.PropertyType.GetMethod(nameof(IList.Add), BindingFlags.Instance | BindingFlags.Public);

                    addAction = (item, _) => addMethodInfo.Invoke(collectionInstance, [item]);
                }
                else
                {
                    // An array is sized from the wire array's Count, so every index from 0 to
                    // Count-1 is written exactly once below.
                    var arrayInstance = Array.CreateInstance(elementType, enumerableValues.Count);
                    xmlRpcBindPropertyInfo.PropertyInfo.SetValue(objectInstance, arrayInstance);

                    addAction = (item, index) =>
                    {
                        // NOTE: we do not cast to the property type because we need to set first the elements by index, after that, we'll set the array directly to the property of object instance.
                        //       this prevents from the errors related of casting cause the lack of type information (in XML-RPC everything is string, int, etc..)
                        arrayInstance.SetValue(item, index);
                    };
                }

                // Class elements are each instantiated and bound recursively. Value elements are
                // stored as read, without the conversions done by XmlRpcBindPropertyInfo.SetValue.
                if (ObjectHelper.IsClassType(elementType))
                {
                    foreach (var (elementIndex, elementValue) in enumerableValues.Index())
                    {
                        var childItem = Activator.CreateInstance(elementType);

                        BindXmlRpcValue<T>(elementValue, childItem);
                        addAction(childItem, elementIndex);
                    }
                }
                else
                {
                    foreach (var (elementIndex, elementValue) in enumerableValues.Index())
                        addAction(elementValue, elementIndex);
                }
            }
            else if (ObjectHelper.IsClassType(xmlRpcBindPropertyInfo.PropertyInfo.PropertyType))
            {
                // we set here the object in case of sub-struct/classes
                var propertyInstance = Activator.CreateInstance(xmlRpcBindPropertyInfo.PropertyInfo.PropertyType);

                // Nested structs and arrays recurse using the property's own runtime type to look
                // up its cached metadata.
                BindXmlRpcValue<T>(xmlRpcValue, propertyInstance);

                xmlRpcBindPropertyInfo.PropertyInfo.SetValue(objectInstance, propertyInstance);
            }
            else
            {
                // Scalars go through the converting SetValue, which handles dates, numbers, bools,
                // strings and enums.
                xmlRpcBindPropertyInfo.SetValue(objectInstance, xmlRpcValue);
            }
        }
        catch (Exception ex)
        {
            throw new Exception($"Unable to set value for property '{xmlRpcBindPropertyInfo.PropertyInfo.Name}' (field '{xmlRpcBindPropertyInfo.FieldName}')", ex);
        }
    }

    /// <summary>
    /// Positional binding: the nth public property takes the nth array element. Property order
    /// comes from reflection, and binding stops as soon as the array runs out.
    /// </summary>
    private static void BindXmlRpcList<T>(IList<object> xmlRpcList, in XmlRpcBindPropertyInfo[] objectTypeXmlRpcBindPropertiesInfo, object objectInstance) where T : class
    {
        foreach (var (members, xmlRpcBindPropertyInfo) in objectTypeXmlRpcBindPropertiesInfo.Index())
        {
            if (xmlRpcBindPropertyInfo.IsToIgnore)
                continue;

            // An index that skips an ignored property still consumes its slot. For example, if
            // property 1 is ignored, array element 1 is never bound.
            if (members >= xmlRpcList.Count)
                return;

            SetValueOfPropertyFromRpcValue<T>(xmlRpcList[members], in xmlRpcBindPropertyInfo, objectInstance);
        }
    }

    /// <summary>
    /// Struct fields without a matching property are ignored, and properties without a matching
    /// field keep their current values.
    /// </summary>
    private static void BindXmlRpcStruct<T>(IDictionary<string, object> xmlRpcStruct, in XmlRpcBindPropertyInfo[] objectTypeXmlRpcBindPropertiesInfo, object objectInstance) where T : class
    {
        foreach (var propertyInfo in objectTypeXmlRpcBindPropertiesInfo)
        {
            if (propertyInfo.IsToIgnore)
                continue;

            // check if we have a value for current property
            if (!xmlRpcStruct.TryGetValue(propertyInfo.FieldName, out var xmlRpcValue))
                continue;

            SetValueOfPropertyFromRpcValue<T>(xmlRpcValue, in propertyInfo, objectInstance);
        }
    }

    /// <summary>
    /// GetOrAdd may run the builder more than once under contention. The result is deterministic,
    /// so whichever copy wins is equivalent.
    /// </summary>
    private static XmlRpcBindPropertyInfo[] GetXmlRpcPropertiesInfo([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type type)
    {
        // fetch from cache of objects xml-rpc properties attributes info
        return _objectsXmlRpcBindPropertiesInfo.GetOrAdd(type, NonCachedBuilder);

        static XmlRpcBindPropertyInfo[] NonCachedBuilder([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type type)
        {
            // parse properties of the object to be populated with xml-rpc response value, reading also Attributes of the property
            var elements = ImmutableArray.CreateBuilder<XmlRpcBindPropertyInfo>();

            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // By default the field name is the property name lowercased. For example, OrderId
                // becomes "orderid". Struct lookup is case-insensitive anyway because of
                // ReadValue's comparer.
                var xmlRpcBindPropertyInfo = new XmlRpcBindPropertyInfo(property)
                {
                    FieldName = property.Name.ToLowerInvariant()
                };

                elements.Add(xmlRpcBindPropertyInfo);

                var propertyCustomAttributes = property.GetCustomAttributes();

                // check if property has XmlRpcProperty attribute
                foreach (var attribute in propertyCustomAttributes)
                {
                    // check if property is ignored
                    switch (attribute)
                    {
                        // An explicit name replaces the default only when it is non-empty.
                        case XmlRpcFieldNameAttribute xmlRpcFieldNameAttribute:
                        {
                            if (!string.IsNullOrEmpty(xmlRpcFieldNameAttribute.Name))
                                xmlRpcBindPropertyInfo.FieldName = xmlRpcFieldNameAttribute.Name;

                            break;
                        }
                        case XmlRpcFieldIgnoreAttribute:
                        {
                            xmlRpcBindPropertyInfo.IsToIgnore = true;
                            break;
                        }
                        // The date attribute is checked when metadata is first built, so misuse
                        // fails on the first bind of that type.
                        case XmlRpcFieldDateAttribute xmlRpcFieldDataAttribute:
                        {
                            var propertyType = property.PropertyType;

                            if (ObjectHelper.IsNullableType(property.PropertyType, out var elementNullableType))
                                propertyType = elementNullableType;

                            if (propertyType != typeof(DateOnly) && propertyType != typeof(DateTime))
                                throw new InvalidOperationException("[XmlRpcFieldDateAttribute] can be used only with property of type 'DateTime' or 'DateOnly'");

                            xmlRpcBindPropertyInfo.DateFieldInfo = xmlRpcFieldDataAttribute.Info;
                            break;
                        }
                    }
                }
            }

            return elements.ToArray();
        }
    }

    // helper to write <struct> tag with serialization of .NET dictionary to XML-RPC format
    internal static void WriteStruct(IEnumerable<KeyValuePair<string, object>> dictionary, XmlWriter output)
    {
        // Each entry is written as member, then name, then value. The value content is written
        // recursively, so nested dictionaries and lists follow the same rules.
        output.WriteStartElement("struct");

        foreach (var entry in dictionary)
        {
            output.WriteStartElement("member");
            output.WriteElementString("name", entry.Key);

            output.WriteStartElement("value");
            WriteValue(entry.Value, output);
            output.WriteEndElement();

            output.WriteEndElement();
        }

        output.WriteEndElement();
    }

    #region Request Serialization

    /// <summary>Serialize a <see cref="XmlRpcRequest"/> into a stream</summary>
    /// <param name="request">The XML-RPC request</param>
    /// <param name="output">The output <see cref="Stream"/> where the XML-RPC will be serialized into</param>
    public static void SerializeRequest(XmlRpcRequest request, Stream output)
    {
        // CloseOutput is false so the caller keeps ownership of the stream after the writer is
        // disposed.
        var outputSettings = new XmlWriterSettings
        {
            Indent = true,
            Encoding = Encoding.UTF8,
            CloseOutput = false
        };

        using var output_xml = XmlWriter.Create(output, outputSettings);

        output_xml.WriteStartDocument();

        output_xml.WriteStartElement("methodCall");

        output_xml.WriteElementString("methodName", request.MethodName);

        output_xml.WriteStartElement("params");

        // Each request value becomes one param holding one value, in the order of request.Values.
        foreach (var value in request.Values)
        {
            output_xml.WriteStartElement("param");
            output_xml.WriteStartElement("value");

            XmlRpcSerializer.WriteValue(value, output_xml);

            output_xml.WriteEndElement();
            output_xml.WriteEndElement();
        }

        output_xml.WriteEndElement();

        output_xml.WriteEndElement();

        // Flush pushes buffered XML into the stream before the writer is disposed, so the caller
        // can read or send the stream immediately.
        output_xml.Flush();
    }

    private static void WriteValue(object obj, XmlWriter output)
    {
        switch (obj)
        {
            // Null has no XML-RPC encoding here, so it is written as an empty string.
            case null:
            {
                output.WriteElementString("string", string.Empty);
                break;
            }

            // byte[] maps to BASE-64
            case byte[] byteArray:
            {
                output.WriteStartElement("base64");
                output.WriteBase64(byteArray, 0, byteArray.Length);
                output.WriteEndElement();
                break;
            }

            // string maps to "string"
            case string stringValue:
            {
                output.WriteElementString("string", stringValue);
                break;
            }

            // int maps to "i4" (a.k.a. "int")
            case int intValue:
            {
                // int and long use the invariant culture, like double, so a negative number keeps the
                // ASCII minus sign whatever the current culture.
                output.WriteElementString("i4", intValue.ToString(CultureInfo.InvariantCulture));
                break;
            }

            case long longValue:
            {
                output.WriteElementString("i8", longValue.ToString(CultureInfo.InvariantCulture));
                break;
            }

            case DateTime dateTimeValue:
            {
                // The date is written without an offset or a Kind marker, so the receiver cannot
                // tell UTC from local time. ReadValue parses the same pattern.
                output.WriteElementString("dateTime.iso8601", dateTimeValue.ToString(@"yyyyMMdd\THH\:mm\:ss", CultureInfo.InvariantCulture));
                break;
            }

            // double maps to "double"
            case double doubleValue:
            {
                output.WriteElementString("double", doubleValue.ToString(CultureInfo.InvariantCulture));
                break;
            }

            // bool maps to "boolean" with value "1" or "0"
            case bool boolValue:
            {
                output.WriteElementString("boolean", boolValue ? "1" : "0");
                break;
            }

            // dictionary maps to struct
            case IDictionary dictionary:
            {
                // convert to KeyValuePair and write XML
                WriteStruct(dictionary.ToKeyValuePairs(), output);
                break;
            }

            // handle nested structure
            case XmlRpcStruct xmlStruct:
            {
                // XmlRpcStruct is checked after IDictionary. It does not implement it, so its
                // Members are written here.
                WriteStruct(xmlStruct.Members, output);
                break;
            }

            // the rest of collections maps to arrays
            case IEnumerable collection:
            {
                output.WriteStartElement("array");
                output.WriteStartElement("data");

                foreach (var item in collection)
                {
                    output.WriteStartElement("value");
                    WriteValue(item, output);
                    output.WriteEndElement();
                }

                output.WriteEndElement();
                output.WriteEndElement();

                break;
            }

            default:
            {
                // NOTE: this is the fallback when object.ToString is too unspecific to return a sensible XML-RPC value
                output.WriteElementString("string", obj.ToString());
                break;
            }
        }
    }

    #endregion

    #region Response Deserialization

    /// <summary>Deserialize an input stream in a <see cref="XmlRpcResponse"/> object</summary>
    /// <param name="input">The input <see cref="Stream"/> with XML-RPC contents</param>
    /// <returns>Return a deserialized instance of <see cref="XmlRpcResponse"/></returns>
    public static XmlRpcResponse DeserializeResponse(Stream input)
    {
        try
        {
            // The character limits bound how much input the reader will process from a response,
            // including text produced by entity expansion.
            var readerSettings = new XmlReaderSettings
            {
                MaxCharactersInDocument = DEFAULT_MAX_CHARACTERS_IN_DOCUMENT,
                MaxCharactersFromEntities = DEFAULT_MAX_CHARACTERS_FROM_ENTITIES,
            };

            using var xml = XmlReader.Create(input, readerSettings);

            var response = new XmlRpcResponse();
            var isFault = false;

            while (xml.Read())
            {
                if (xml.NodeType != XmlNodeType.Element)
                    continue;

                switch (xml.Name)
                {
                    // NOTE: check if input stream is not an Html page (this is to prevent if URL endpoint is not configured properly)
                    case "html":
                    {
                        throw new XmlException("Html page found");
                    }

                    // The flag marks that the next value element carries the fault payload rather
                    // than a normal result.
                    case "fault":
                    {
                        isFault = true;
                        break;
                    }

                    case "value":
                    {
                        // Each top-level value read overwrites the previous one. ReadValue
                        // consumes nested values, so in practice the last top-level param wins.
                        response.Value = ReadValue(xml);

                        if (isFault)
                        {
                            response.IsFault = true;
                            isFault = false;

                            if (response.Value is Dictionary<string, object> faultResponse)
                            {
                                response.FaultString = faultResponse.GetValueOrDefault("faultString") as string;
                                // A faultCode that is not an int, for example one sent as a
                                // string, leaves FaultCode null.
                                response.FaultCode = faultResponse.GetValueOrDefault("faultCode") is int intValue ? intValue : null;
                            }
                            else if (response.Value is string faultStringValue)
                            {
                                response.FaultString = faultStringValue;
                            }
                        }

                        break;
                    }
                }
            }

            return response;
        }
        catch (Exception ex)
        {
            throw new Exception("Failed to deserialize XML-RPC response", ex);
        }
    }

    /// <summary>Deserialize an input stream in a typed <see cref="XmlRpcResponse{T}"/> object, xml-rpc structure fields are mapped to properties of the object</summary>
    /// <typeparam name="T">The object type</typeparam>
    /// <param name="input">The input <see cref="Stream"/> with XML-RPC contents</param>
    /// <param name="onBeforeBind">Optional callback that can be used to customized XML-RPC values before to populate target object instance</param>
    /// <returns>Return a deserialized instance of <see cref="XmlRpcResponse{T}"/></returns>
    [RequiresUnreferencedCode("Deserialization require a creation of new instances of types which may be not statically analyzed (e.g. collection, nested types, etc..)")]
    public static XmlRpcResponse<T> DeserializeResponse<T>(Stream input, Action<XmlRpcResponse> onBeforeBind = null) where T : class
    {
        var response = DeserializeResponse(input);

        // check if caller of this method wants to manipulate response before to convert it in a typed response
        onBeforeBind?.Invoke(response);

        var typedResponse = new XmlRpcResponse<T>
        {
            FaultCode = response.FaultCode,
            FaultString = response.FaultString,
            IsFault = response.IsFault
        };

        // Faults and empty results return without creating T, so Value stays unset.
        if (typedResponse.IsFault || response.Value is null)
            return typedResponse;

        // T must have a public parameterless constructor, otherwise Activator throws.
        var result = Activator.CreateInstance<T>();

        BindXmlRpcValue<T>(response.Value, result);

        typedResponse.Value = result;

        return typedResponse;
    }

    #pragma warning disable IDE0028
    /// <summary>
    /// The reader may be positioned on a value element or before one. The result is a string, int,
    /// long, bool, double, DateTime, byte[], List&lt;object&gt; or case-insensitive Dictionary, the
    /// text of a value with no type element (a string in XML-RPC), or null when no content is found.
    /// </summary>
    private static object ReadValue(XmlReader reader)
    {
        // NOTE: in case of empty value we convert it to string.Empty
        if (reader.IsEmptyElement)
            return string.Empty;

        if (reader.Name != "value")
        {
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                if (reader.Name == "value")
                    break;
            }

            // Reaching the end of the document without finding a value element yields null.
            if (reader.EOF)
                return null;
        }

        // note: we capture the depth so that we know which terminator elements to expect
        var entryDepth = reader.Depth;
        string? text = null;

        while (reader.Read())
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Depth <= entryDepth)
                    break;

                if (reader.NodeType is XmlNodeType.Text or XmlNodeType.CDATA)
                    text += reader.Value;

                continue;
            }

            switch (reader.Name)
            {
                case "string":
                    return reader.ReadElementContentAsString();

                case "int":
                case "i4":
                    return reader.ReadElementContentAsInt();

                case "i8":
                    return reader.ReadElementContentAsLong();

                case "boolean":
                    // As on write, only 1 is true. Any other integer is false.
                    return reader.ReadElementContentAsInt() == 1;

                case "double":
                    return reader.ReadElementContentAsDouble();

                case "dateTime.iso8601":
                    return DateTime.ParseExact(reader.ReadElementContentAsString(), @"yyyyMMdd\THH\:mm\:ss", CultureInfo.InvariantCulture);

                case "base64":
                    return Convert.FromBase64String(reader.ReadElementContentAsString());

                case "array":
                {
                    var entries = new List<object>();

                    while (reader.Read())
                    {
                        // Nested value elements are read recursively. Each recursive read consumes
                        // its own subtree, so the loop resumes at siblings.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "value")
                        {
                            entries.Add(ReadValue(reader));
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "array")
                        {
                            break;
                        }
                    }

                    return entries;
                }

                case "struct":
                {
                    string memberName = null;
                    // Duplicate member names overwrite each other, and names differing only in
                    // case collide.
                    var entries = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "name")
                        {
                            memberName = reader.ReadElementContentAsString();
                            // The read leaves the reader on the next node: a <value> right after </name> is read here,
                            // since the loop's Read would step over it.
                            if (reader.NodeType == XmlNodeType.Element && reader.Name == "value")
                                entries[memberName] = ReadValue(reader);
                        }
                        else if (reader.NodeType == XmlNodeType.Element && reader.Name == "value")
                        {
                            // A value with no preceding name is rejected. memberName is never
                            // cleared, so a later value with no name element of its own reuses the
                            // previous name.
                            if (string.IsNullOrEmpty(memberName))
                                throw new InvalidOperationException("Error during parse struct element: received 'value' before 'member'.");

                            entries[memberName] = ReadValue(reader);
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "struct")
                        {
                            break;
                        }
                    }

                    return entries;
                }
            }
        }

        return text;
    }
    #pragma warning restore IDE0028

    #endregion
}
