/*
 * Wraps the framework XmlSerializer for a single type. Unknown-content events and any exception
 * thrown while reading become OnError notifications instead of failures. The serializer is built
 * once per instance, either from the type or from a given mapping. Its event hookups are added on
 * the first Deserialize call and kept for later calls.
 */
using galneTra.Platform.Standard.Xml.Definition;
using System.IO;
using System.Xml.Serialization;

namespace galneTra.Platform.Standard.Xml;

/// <summary>
/// raw serialize wrapper of <see cref="XmlSerializer"/>
/// </summary>
/// <typeparam name="T"></typeparam>
public class DefaultXmlSerializer<T> : IXmlSerializer<T>
{
    private readonly XmlSerializer _serializer;
    /// <summary>
    /// Set after the first Deserialize so the four event handlers are added once per instance.
    /// Adding them on every call would raise each error once per earlier call.
    /// </summary>
    private bool _handlersAttached;

    public event EventHandler<Exception>? OnError;

    public DefaultXmlSerializer()
    {
        _serializer = new XmlSerializer(typeof(T));
    }

    public DefaultXmlSerializer(XmlTypeMapping mapping)
    {
        _serializer = new XmlSerializer(mapping);
    }

    public T? Deserialize(string xml)
    {
        try
        {
            // subscribe errors
            if (!_handlersAttached)
            {
                _serializer.UnknownAttribute += (sender, args) =>
                {
                    OnError?.Invoke(sender, new Exception($"{"UnknownAttribute"}: {args.Attr.Name}={args.Attr.Value} at {args.LineNumber}:{args.LinePosition}"));
                };
                _serializer.UnknownElement += (_, args) =>
                {
                    OnError?.Invoke(this, new Exception($"{"UnknownElement"}: {args.Element.Name} at {args.LineNumber}:{args.LinePosition}"));
                };
                _serializer.UnknownNode += (_, args) =>
                {
                    OnError?.Invoke(this, new Exception($"{"UnknownNode"}: {args.Name} at {args.LineNumber}:{args.LinePosition}"));
                };
                _serializer.UnreferencedObject += (_, args) =>
                {
                    OnError?.Invoke(this, new Exception($"{"UnreferencedObject"}: {args.UnreferencedObject}"));
                };
                _handlersAttached = true;
            }
            using var reader = new StringReader(xml);
            var result = _serializer.Deserialize(reader);
            // A result that is not a T, including null, comes back as default.
            return result is T typed ? typed : default;
        }
        catch (Exception e)
        {
            // Any exception, such as malformed XML, is reported through OnError and the caller
            // gets default. A null result can therefore mean either empty or failed input.
            OnError?.Invoke(this, e);
            return default;
        }
    }
}
