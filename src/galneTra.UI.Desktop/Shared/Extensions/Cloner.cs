using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;

namespace galneTra.UI.Desktop.Shared.Extensions;

internal static class Cloner
{
    internal static object Clone(this object source)
    {
        //avoid this for structs
        if (!source.GetType().IsClass) throw new InvalidOperationException(R.Only_classes_can_be_cloned);

        object target = Activator.CreateInstance(source.GetType())!;

        // Only public writable instance properties are copied; read-only and non-public state
        // keeps the new instance's defaults.
        var properties = source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(e => e.CanWrite);

        foreach (var property in properties)
        {
            var value = property.GetValue(source);
            switch (value)
            {
                // ICloneable is checked first, so a collection or Model implementing it uses its
                // own Clone.
                case ICloneable item:
                    property.SetValue(target, item.Clone());
                    continue;
                // Only ObservableCollection<T> is deep-copied; a non-generic IList is copied by
                // reference.
                case IList { } list when list.GetType().IsGenericType && list.GetType().GetGenericTypeDefinition() == typeof(ObservableCollection<>):
                    {
                        // Clone each item in the collection, assuming IEnumerable is ObservableCollection<T>
                        IList? clonedCollection = (IList?)Activator.CreateInstance(value.GetType());
                        foreach (var item in list)
                        {
                            // Strings and value-type items are added as they are.
                            clonedCollection?.Add(item is string || item.GetType().IsValueType ? item : Clone(item));
                        }
                        property.SetValue(target, clonedCollection);
                        continue;
                    }
                case Model model:
                    // Clone nested models
                    property.SetValue(target, Clone(model));
                    continue;
                default:
                    //Copy the value by reference is not sutaible for mutable classes
                    property.SetValue(target, value);
                    break;
            }
        }

        return target;
    }
}
