/*
 * Builds an object of type T from an XML string by walking its child elements with reflection
 * rather than with XmlSerializer. Deserialize handles the root's properties, and DeserializeItem
 * applies the same rules recursively to nested objects and list items. Both take their property
 * list and names from GetProperties. Primitive values are parsed through the ParsePrimitive
 * extension with the invariant culture. Any parse error it reports is forwarded to OnError while
 * reading continues.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Xml.Definition;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace galneTra.Platform.Standard.Xml;

/// <summary>
/// Reflexion deseriliazer
/// </summary>
/// <typeparam name="T"></typeparam>
public class ReflexionXmlSerializer<T> : IXmlSerializer<T>
{
    /// <summary>
    /// Strings and primitives become the element's text. Any other type is created through its
    /// parameterless constructor and filled from child elements, so an absent child leaves that
    /// property at its initial value.
    /// </summary>
    private object? DeserializeItem(XElement element, Type type)
    {
        // Handle strings as the element text
        if (type == typeof(string))
            return element.Value;

        // Handle primitive types
        if (type.IsPrimitive)
            return type.ParsePrimitive(element.Value, CultureInfo.InvariantCulture, 
                e => OnError?.Invoke(this, e));

        var item = Activator.CreateInstance(type);
        var properties = GetProperties(type);

        foreach (var (prop, xmlName, _, _) in properties)
        {
            var childElement = element.Element(xmlName);
            if (childElement == null)
                continue;

            // Parse primitive types
            if (prop.PropertyType.IsPrimitive)
            {
                prop.SetValue(item, prop.ParsePrimitive(childElement.Value, CultureInfo.InvariantCulture, e => OnError?.Invoke(this, e)));
            }
            // Handle lists
            else if (prop.PropertyType.IsGenericType &&
                     prop.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
            {
                var itemType = prop.PropertyType.GetGenericArguments()[0];
                if (Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType)) is IList listInstance)
                {
                    // An empty list element still assigns an empty list. Every child element
                    // becomes an item, whatever its name.
                    if (childElement.HasElements)
                    {
                        foreach (var itemElement in childElement.Elements())
                        {
                            var deserializedItem = DeserializeItem(itemElement, itemType);
                            listInstance.Add(deserializedItem);
                        }
                    }

                    prop.SetValue(item, listInstance);
                }
            }
            // Handle nested objects
            else
            {
                // The recursion has no depth limit, so the nesting depth of the XML sets the call
                // depth.
                var deserializedObject = DeserializeItem(childElement, prop.PropertyType);
                prop.SetValue(item, deserializedObject);
            }
        }

        return item;
    }

    private IEnumerable<(PropertyInfo Property, string Name, XmlAttributeAttribute? Attribute, XmlElementAttribute? Element)> GetProperties(Type type)
    {
        // A property qualifies when it is writable and carries XmlAttribute, or when it carries
        // XmlElement. The name comes from the attribute's name, then the element's name, then the
        // property name. An empty name falls through like a missing one.
        return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Select(e => new
            {
                Property = e,
                Attribute = e.GetCustomAttribute<XmlAttributeAttribute>(),
                Element = e.GetCustomAttribute<XmlElementAttribute>()
            })
            .Where(e => (e.Property.CanWrite && e.Attribute != null) || e.Element != null)
            .Select(e => (
                e.Property,
                Name: !string.IsNullOrEmpty(e.Attribute?.AttributeName) ? e.Attribute!.AttributeName
                    : !string.IsNullOrEmpty(e.Element?.ElementName) ? e.Element!.ElementName
                    : e.Property.Name,
                e.Attribute,
                e.Element
            ));
    }

    public event EventHandler<Exception>? OnError;

    public T? Deserialize(string xml)
    {
        // Malformed XML throws here because nothing in this method catches it. Activator also
        // needs T to have a parameterless constructor.
        var doc = XElement.Parse(xml);
        var instance = Activator.CreateInstance<T>();

        var properties = GetProperties(typeof(T));
        foreach (var (prop, name, _, _) in properties)
        {
            // Properties marked with either XmlAttribute or XmlElement are looked up as child
            // elements of the root, not as XML attributes. For example,
            // <Root><Count>3</Count><Tags><a>x</a><b>y</b></Tags></Root> gives an XmlElement int
            // Count of 3 and a List<string> Tags holding x and y.
            var element = doc.Element(name);

            if (element != null)
            {
                // Parse primitive types
                if (prop.PropertyType.IsPrimitive)
                {
                    // Values are parsed with the invariant culture, matching the number format
                    // XML uses, so the result does not depend on the machine's settings.
                    prop.SetValue(instance, prop.ParsePrimitive(element.Value, CultureInfo.InvariantCulture, e => OnError?.Invoke(this, e)));
                }
                // Handle lists
                else if (prop.PropertyType.IsGenericType &&
                         prop.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    // Only List<T> itself matches. Other collection types, such as arrays, fall
                    // through to the nested-object branch.
                    var itemType = prop.PropertyType.GetGenericArguments()[0];
                    var listInstance = Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType)) as IList;

                    if (listInstance != null)
                    {
                        if (element.HasElements)
                        {
                            foreach (var itemElement in element.Elements())
                            {
                                listInstance.Add(DeserializeItem(itemElement, itemType));
                            }
                        }

                        prop.SetValue(instance, listInstance);
                    }
                }
                // Handle nested objects
                else
                {
                    // Strings land here too, because string is not primitive, and DeserializeItem
                    // returns the element text for them.
                    var nestedObject = DeserializeItem(element, prop.PropertyType);
                    prop.SetValue(instance, nestedObject);
                }
            }
        }

        return instance;
    }
}
