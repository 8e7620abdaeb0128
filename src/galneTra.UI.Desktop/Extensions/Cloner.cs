/*
 * Deep-copies an object by creating a new instance of the same type and copying each public
 * writable instance property. ICloneable values are cloned, ObservableCollection items and nested
 * Model objects are cloned recursively, and everything else is copied by reference. Read-only
 * properties and fields are not copied, so they keep whatever the constructor sets.
 */
namespace galneTra.UI.Desktop.Extensions;

using galneTra.Platform.Standard.Models;

using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;

internal static class Cloner
{
    internal static object Clone(this object source)
    {
        // ref: https://stackoverflow.com/questions/129389/how-do-you-do-a-deep-copy-of-an-object-in-net

        if (!source.GetType().IsClass) throw new InvalidOperationException("Only classes can be cloned.");

        // Needs a public parameterless constructor; Activator.CreateInstance throws
        // MissingMethodException otherwise.
        var newInstance = Activator.CreateInstance(source.GetType());

        // ref: https://stackoverflow.com/a/9725022/10284594
        PropertyInfo[] properties = source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(e => e.CanWrite).Select(e => e).ToArray();
        foreach (var property in properties)
        {
            var value = property.GetValue(source);
            // Case order matters: a value matching ICloneable takes that branch first, and null
            // matches no typed case, so it is copied as null. Strings are ICloneable, but
            // String.Clone returns the same reference. Arrays go through Array.Clone, which is a
            // shallow copy.
            switch (value)
            {
                // handle "clonable" props (ICloneable) ones
                // ref:<https://stackoverflow.com/a/9725022/10284594>
                // <https://stackoverflow.com/questions/129389/how-do-you-do-a-deep-copy-of-an-object-in-net>
                case ICloneable:
                    property.SetValue(newInstance, ((ICloneable)value).Clone());
                    break;

                // handle IList values
                // <https://stackoverflow.com/a/5498018/10284594>
                // ref: <https://stackoverflow.com/questions/16754677/can-i-deep-clone-a-observablecollection>
                case IList list when list.GetType().IsGenericType && list.GetType().GetGenericTypeDefinition() == typeof(ObservableCollection<>):
                {
                    // A fresh collection of the same closed type receives recursive clones of each
                    // item.
                    var clonedList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var nod in list)
                    {
                        clonedList?.Add(nod is string || nod.GetType().IsValueType ? nod : Clone(nod));
                    }

                    property.SetValue(newInstance, clonedList);
                    break;
                }

                case Model property_Model:
                    property.SetValue(newInstance, Clone(property_Model));
                    break;

                default:
                    property.SetValue(newInstance, value);
                    break;
            }
        }

        return newInstance;
    }
}
