using galneTra.Platform.Standard.Xml.Definition;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace galneTra.Platform.Standard.Xml;

/// <summary>
/// Provides parsing for xml document.
/// To operate on a node before deserialization use <see cref="GetAttributes"/> method.
/// </summary>
public class XmlParser<TElement>(
    IXmlSerializer<TElement>? serializer = null,
    XmlSchema? xmlSchema = null)
{
    public event EventHandler<Exception>? OnError;

    /// <summary>
    /// Create an xml reader for xml stream inputs
    /// Note: if xml content is enormous, every time you access a node, it will trigger lag in performance, don't use it for large xml input nodes 
    /// </summary>
    /// <param name="elementName">The root element name you're reading, only specified xml of this root element read will parsed for output</param>
    public IXmlReaderIterator<TElement> Read(Stream xmlStream, string? elementName = null)
    {
        var settings = new XmlReaderSettings()
        {
            Async = true,
            IgnoreComments = true,
            IgnoreWhitespace = true,
            CloseInput = true,
            CheckCharacters = false,
            IgnoreProcessingInstructions = false,
            DtdProcessing = DtdProcessing.Parse,
            XmlResolver = null,
            ConformanceLevel = ConformanceLevel.Document,
            ValidationType = ValidationType.None,
            ValidationFlags = XmlSchemaValidationFlags.None,
            MaxCharactersInDocument = 0,

        };

        if (xmlSchema is not null)
        {
            settings.Schemas.Add(xmlSchema);
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags = XmlSchemaValidationFlags.ProcessInlineSchema
                | XmlSchemaValidationFlags.ReportValidationWarnings
                | XmlSchemaValidationFlags.ProcessIdentityConstraints;

            settings.ValidationEventHandler += (e, args) =>
            {
                OnError?.Invoke(e, args.Exception);
            };
        }

        var reader = XmlReader.Create(xmlStream, settings);

        return new XmlReaderIterator(reader, elementName, serializer, OnError);
    }

    /// <summary>
    /// Create an xml reader for XML document input
    /// Note: if xml content is enormous, every time you access a node, it will trigger lag in performance, don't use it for large xml input nodes 
    /// <param name="elementName">The root element name you're reading, only specified xml of this root element read will parsed for output</param>
    /// </summary>
    public IXmlReaderIterator<TElement> Read(XmlDocument xmlDocument, string? elementName = null)
    {
        var ms = new MemoryStream();
        xmlDocument.Save(ms);
        ms.Position = 0;
        return Read(ms, elementName);
    }

    /// <summary>
    /// Read all elements parsed from each xml nodes maching root element
    /// </summary>
    /// <param name="elementName">The root element name you're reading, only specified xml of this root element read will parsed for output</param>
    public async IAsyncEnumerable<TElement> ReadAll(
        XmlDocument xmlDocument, 
        string? elementName = null, 
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token = default)
    {
        await using var xmlReader = Read(xmlDocument, elementName);

        await using var xeItr = xmlReader.GetAsyncEnumerator(token);

        while (await xeItr.MoveNextAsync())
        {
            yield return xeItr.Current;
        }
    }

    /// <summary>
    /// Convert the xml element to json, where text from Element node converts to a property, and elements/attributes converts to properties
    /// </summary>
    public virtual string ToJson(XElement element, Newtonsoft.Json.Formatting formatting = Newtonsoft.Json.Formatting.None, bool omitRootObject = true)
    {
        var doc = new XmlDocument();
        doc.LoadXml(element.ToString());

        return ToJson(doc, formatting, omitRootObject);
    }

    /// <summary>
    /// Convert the xml element to json, where text from Element node converts to a property, and elements/attributes converts to properties
    /// </summary>
    public virtual string ToJson(XmlDocument xml, Newtonsoft.Json.Formatting formatting = Newtonsoft.Json.Formatting.None, bool omitRootObject = true)
    {
        return JsonConvert.SerializeObject(xml, formatting, [
            new XmlNodeConverter() 
            { 
                OmitRootObject = omitRootObject, 
                WriteArrayAttribute = true 
            }]);
    }

    internal class XmlReaderIterator : IXmlReaderIterator<TElement>
    {
        private readonly string? _elementName;
        private readonly EventHandler<Exception>? _onError;
        private readonly IXmlSerializer<TElement> _serializer;
        private readonly XmlReader _xmlReader;

        protected internal XmlReaderIterator(XmlReader xmlReader, string? elementName, IXmlSerializer<TElement>? serializer, EventHandler<Exception>? onError)
        {
            _xmlReader = xmlReader;
            _elementName = elementName;
            _onError = onError;
            _serializer = serializer ?? new ReflexionXmlSerializer<TElement>();
            _serializer.OnError += HandleSerializerError;
        }

        private void HandleSerializerError(object? sender, Exception ex)
        {
            _onError?.Invoke(sender, ex);
        }

        public async IAsyncEnumerator<TElement> GetAsyncEnumerator(CancellationToken token = default)
        {
            _xmlReader.MoveToElement();
            await _xmlReader.ReadAsync();

            while (_xmlReader is { EOF: false, ReadState: ReadState.Initial or ReadState.Interactive })
            {
                token.ThrowIfCancellationRequested();

                if (_xmlReader.NodeType != XmlNodeType.Element || (_elementName != null && !_xmlReader.Name.Equals(_elementName, StringComparison.InvariantCulture)))
                {
                    await _xmlReader.ReadAsync();
                    continue;
                }

                TElement? element;

                try
                {
                    element = ParseXmlElement(await _xmlReader.ReadOuterXmlAsync(), true);

                    if (element is null)
                    {
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    _onError?.Invoke(this, new Exception("Failed to parse element: " + ex.Message, ex));
                    await _xmlReader.ReadAsync();
                    continue;
                }

                yield return element;
            }
        }


        public async IAsyncEnumerable<(string, string)> GetAttributes([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
        {
            _xmlReader.MoveToElement();
            await _xmlReader.ReadAsync();

            while (_xmlReader is { EOF: false, ReadState: ReadState.Initial or ReadState.Interactive })
            {
                token.ThrowIfCancellationRequested();

                if (_xmlReader.NodeType != XmlNodeType.Element || !_xmlReader.Name.Equals("DOCUMENT", StringComparison.InvariantCulture))
                {
                    await _xmlReader.ReadAsync();
                    continue;
                }

                while (_xmlReader.MoveToNextAttribute())
                {
                    if (_xmlReader.NodeType != XmlNodeType.Attribute) yield break;
                    yield return (_xmlReader.Name, _xmlReader.Value);
                }

                yield break;
            }
        }

        public ValueTask DisposeAsync()
        {
            _serializer.OnError -= HandleSerializerError;
            _xmlReader.Dispose();
            return ValueTask.CompletedTask;
        }

        private TElement? ParseXmlElement(string xmlString, bool cleanXml = false)
        {
            try
            {
                return Deserialize(xmlString);
            }
            catch (XmlSchemaException ex)
            {
                _onError?.Invoke(this, new Exception($"[Failed] Xml Schema Exception L{ex.LineNumber} P{ex.LinePosition}: {Environment.NewLine} {xmlString} {Environment.NewLine} {ex.Message}", ex));
            }
            catch (Exception exParse)
            {
                _onError?.Invoke(this, new Exception($"[Failed] to parse element: {Environment.NewLine} {xmlString} {Environment.NewLine} {exParse.Message}", exParse));

                if (cleanXml)
                {
                    xmlString = new string([.. xmlString.Where(XmlConvert.IsXmlChar)]);
                    return ParseXmlElement(xmlString);
                }
            }

            return default;
        }

        private TElement? Deserialize(string xmlContent)
        {
            var xe = XElement.Parse(xmlContent);

            if (typeof(TElement) == typeof(XElement) || typeof(TElement) == typeof(XDocument))
            {
                return (TElement)(typeof(TElement) == typeof(XDocument) ? new XDocument(xe) : (object)xe);
            }

            return _serializer.Deserialize(xmlContent);
        }
    }
}
