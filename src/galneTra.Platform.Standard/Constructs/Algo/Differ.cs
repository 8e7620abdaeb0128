/*
 * Builds a JSON Patch document of the differences between two object graphs using reflection,
 * applies such a patch back onto an object, and writes a patch out as a JSON array. Build starts
 * CompareObjects at the root, and CompareObjects and CompareCollections call each other while
 * emitting add, remove and replace operations. Paths go through the path formatter and values
 * through the serialize callback. ApplyPatch resolves each path segment by segment against public
 * writable properties and IList indexes, applies adds, replaces and property removals, and then
 * runs the deferred list removals. The two constructors choose between caller-supplied callbacks
 * and callbacks built from JsonSerializerOptions, and Json needs the latter.
 */
using galneTra.Platform.Standard.Extensions;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.JsonPatch.Operations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Frozen;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace galneTra.Platform.Standard.Constructs.Algo;

public class Differ<T>
    where T : class
{
    /// <summary>
    /// Converts an operation's value to the target type before ApplyPatch writes it; it receives
    /// either the property type or the list's item type.
    /// </summary>
    private readonly Func<object, Type, object> _deserializeValue;
    private readonly JsonSerializerOptions? _jsonSerializerOptions;
    private readonly Action<Exception>? _onError;
    /// <summary>
    /// Used both when paths are built and when ApplyPatch matches segments against property names,
    /// so a patch only resolves if both sides format names the same way.
    /// </summary>
    private readonly Func<string, string> _pathFormatter;
    /// <summary>
    /// Turns values into the form stored in patch operations and written by Serialize.
    /// </summary>
    private readonly Func<object?, object?> _serializeValue;

    /// <summary>
    /// With the defaults, values are stored and written unchanged and paths use raw property names.
    /// Without onError, failures during ApplyPatch are dropped without notice.
    /// </summary>
    public Differ(Func<object?, object?>? serializeValue = null, Func<object?, Type, object?>? deserializeValue = null, Func<string, string>? pathFormatter = null, Action<Exception>? onError = null)
    {
        _serializeValue = serializeValue ?? ((e) => e);
        _deserializeValue = deserializeValue ?? ((value, _) => value!);
        _pathFormatter = pathFormatter ?? ((e) => e);
        _onError = onError;
    }

    public Differ(JsonSerializerOptions jsonSerializerOptions, CultureInfo? culture = null, Action<Exception>? onError = null)
    {
        _jsonSerializerOptions = jsonSerializerOptions;
        _onError = onError;
        // Null stays null and strings pass through unchanged. Values the primitive extensions
        // handle are formatted with the given culture, or the current culture if none is given.
        // Any other value becomes JSON text, which _deserializeValue parses back.
        _serializeValue = (item) =>
        {
            if (item is null)
            {
                return null;
            }

            if (item is string text)
            {
                return text;
            }

            if (item!.IsPrimitive())
            {
                return item.SerializePrimitive((culture ?? CultureInfo.CurrentCulture));
            }

            return JsonSerializer.Serialize(item, jsonSerializerOptions);
        };

        // Returns null for null, and returns the value itself when no type is given or the value
        // already has that type. Primitive target types are parsed with the culture, and parse
        // errors are handed to onError.
        _deserializeValue = (value, type) =>
        {
            if (value is null)
            {
                return null!;
            }

            if (type is null || type.IsInstanceOfType(value))
            {
                return value;
            }

            if (type.IsPrimitive())
            {
                return type.ParsePrimitive(value, culture ?? CultureInfo.CurrentCulture, _onError);
            }

            // Strings and the JSON objects and arrays of a patch read by the Newtonsoft formatter
            // are parsed as JSON; any other non-matching value falls through and is returned
            // unconverted.
            if (value is string jsonStr)
            {
                return JsonSerializer.Deserialize(jsonStr, type, jsonSerializerOptions);
            }

            if (value is Newtonsoft.Json.Linq.JToken jsonToken)
            {
                return JsonSerializer.Deserialize(jsonToken.ToString(Newtonsoft.Json.Formatting.None), type, jsonSerializerOptions);
            }

            return value;
        };

        // The naming policy is applied to whatever string is passed, whether a single property
        // name or a whole path; without a policy the string is unchanged.
        _pathFormatter = (e) => jsonSerializerOptions.PropertyNamingPolicy?.ConvertName(e) ?? e;
    }

    /// <summary>
    /// Comparison starts at the root path "/", which CompareObjects trims to an empty path. Example
    /// with the default callbacks: obj1.Name "x" and obj2.Name "y" give one replace of "/Name" with
    /// "y".
    /// </summary>
    public IJsonPatchDocument Build(T obj1, T obj2)
    {
        var jsonPatchDocument = new JsonPatchDocument();
        CompareObjects(obj1, obj2, "/", jsonPatchDocument);
        return jsonPatchDocument;
    }

    /// <summary>
    /// Mutates obj in place and returns the same instance. List element removals and whole-list
    /// removals are deferred to the end, while adds, replaces and other removals are applied in
    /// patch order.
    /// </summary>
    public T ApplyPatch(T obj, IJsonPatchDocument patch)
    {
        ArgumentNullException.ThrowIfNull(obj);
        ArgumentNullException.ThrowIfNull(patch);

        // An index of -1 marks a remove that targets a list-valued property and clears the whole
        // list.
        var listOps = new List<(Operation Op, int Index, IList List)>();
        var otherOps = new List<Operation>();

        var operations = patch.GetOperations();
        foreach (var op in operations)
        {
            // Leading and trailing slashes are dropped before splitting, so "/Items/2" yields the
            // segments "Items" and "2".
            var pathParts = op.path.Trim('/').Split('/');
            object? currentTarget = obj;
            PropertyInfo? currentProp = null;

            // After the walk, either currentProp names the property to change and currentTarget is
            // its owner, or currentProp is null and currentTarget is the list whose element or end
            // the last segment refers to.
            for (int i = 0; i < pathParts.Length; i++)
            {
                // A failing segment is reported through the error callback and the walk stops with
                // no target or property, so the operation is skipped.
                try
                {
                    var part = pathParts[i];
                    var currentType = (currentTarget == null ? null : currentTarget.GetType()) ?? throw new InvalidOperationException("Target object is null.");
                    
                    // A numeric segment on an enumerable indexes into it. When it is the last
                    // segment, the list itself stays the target so the index can be used later.
                    // The target must implement IList.
                    if (int.TryParse(part, out int index) && typeof(IEnumerable).IsAssignableFrom(currentType))
                    {
                        var list = currentTarget as IList ?? throw new InvalidOperationException($"Target collection at '{part}' is not IList.");
                        if (i == pathParts.Length - 1)
                        {
                            currentProp = null;
                            currentTarget = list;
                            continue;
                        }
                        currentTarget = list[index];
                        continue;
                    }

                    // "-" stands for the end of the list and only has meaning as the last segment.
                    if (part == "-" && typeof(IEnumerable).IsAssignableFrom(currentType))
                    {
                        var list = currentTarget as IList ?? throw new InvalidOperationException($"Target collection at '{part}' is not IList.");
                        currentProp = null;
                        currentTarget = list;
                        continue;
                    }

                    // Only writable public instance properties match, compared by their formatted
                    // property name.
                    currentProp = currentType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .FirstOrDefault(e => _pathFormatter(e.Name) == part && e.CanWrite);

                    // A read-only match and an unknown middle segment are errors; an unknown last
                    // segment leaves currentProp null without raising an error.
                    if (currentProp == null)
                    {
                        var readOnlyProp = currentType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                            .Any(e => _pathFormatter(e.Name) == part && !e.CanWrite);
                        
                        if (readOnlyProp)
                        {
                            throw new InvalidOperationException($"Property '{part}' on type '{currentType.Name}' is readonly and cannot be patched.");
                        }
                        else if (i < pathParts.Length - 1)
                        {
                            throw new InvalidOperationException($"Property '{part}' not found on type '{currentType.Name}'.");
                        }
                    }

                    // Middle segments step into the property's value, while the last segment keeps
                    // the owner as the target so the property can be read or set.
                    if (currentProp != null && i < pathParts.Length - 1)
                    {
                        currentTarget = currentProp.GetValue(currentTarget);
                    }
                }
                catch (Exception e)
                {
                    _onError?.Invoke(e);
                    currentTarget = null;
                    currentProp = null;
                    break;
                }
            }

            // An element removal is only deferred when its last segment is numeric, and a removal
            // ending in "-" is dropped. Removals of non-list properties go on to the second pass.
            if (op.OperationType == OperationType.Remove)
            {
                if (currentProp == null && currentTarget is IList listToModify)
                {
                    var lastPart = pathParts.Last();
                    if (int.TryParse(lastPart, out var index))
                    {
                        listOps.Add((op, index, listToModify));
                    }
                    continue;
                }
                else if (currentProp != null && currentProp.GetValue(currentTarget) is IList listToClear)
                {
                    listOps.Add((op, -1, listToClear));
                    continue;
                }
            }
            otherOps.Add(op);
        }

        // Paths are walked again because the first pass does not keep the resolved targets, so
        // errors along the way are reported a second time here.
        foreach (var op in otherOps)
        {
            var pathParts = op.path.Trim('/').Split('/');
            object? currentTarget = obj;
            PropertyInfo? currentProp = null;

            for (int i = 0; i < pathParts.Length; i++)
            {
                try
                {
                    var part = pathParts[i];
                    var currentType = (currentTarget == null ? null : currentTarget.GetType()) ?? throw new InvalidOperationException("Target object is null.");

                    if (int.TryParse(part, out int index) && typeof(IEnumerable).IsAssignableFrom(currentType))
                    {
                        var list = currentTarget as IList ?? throw new InvalidOperationException($"Target collection at '{part}' is not IList.");
                        if (i == pathParts.Length - 1)
                        {
                            currentProp = null;
                            currentTarget = list;
                            continue;
                        }
                        currentTarget = list[index];
                        continue;
                    }

                    if (part == "-" && typeof(IEnumerable).IsAssignableFrom(currentType))
                    {
                        var list = currentTarget as IList ?? throw new InvalidOperationException($"Target collection at '{part}' is not IList.");
                        currentProp = null;
                        currentTarget = list;
                        continue;
                    }

                    currentProp = currentType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .FirstOrDefault(e => _pathFormatter(e.Name) == part && e.CanWrite);

                    if (currentProp == null)
                    {
                        var readOnlyProp = currentType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                            .Any(e => _pathFormatter(e.Name) == part && !e.CanWrite);
                        
                        if (readOnlyProp)
                        {
                            throw new InvalidOperationException($"Property '{part}' on type '{currentType.Name}' is readonly and cannot be patched.");
                        }
                        else if (i < pathParts.Length - 1)
                        {
                            throw new InvalidOperationException($"Property '{part}' not found on type '{currentType.Name}'.");
                        }
                    }

                    if (currentProp != null && i < pathParts.Length - 1)
                    {
                        currentTarget = currentProp.GetValue(currentTarget);
                    }
                }
                catch (Exception e)
                {
                    _onError?.Invoke(e);
                    currentTarget = null;
                    currentProp = null;
                    break;
                }
            }

            // A failure while applying one operation is reported, and the next operation still
            // runs.
            try
            {
                if (op.OperationType == OperationType.Add || op.OperationType == OperationType.Replace)
                {
                    if (currentProp != null)
                    {
                        var deserializedValue = _deserializeValue(op.value!, currentProp.PropertyType);
                        // A list value is appended item by item to the existing list, so an add or
                        // replace of a list property merges rather than overwrites; a missing target
                        // list is set to the value.
                        if (deserializedValue is IList listValue)
                        {
                            var targetList = currentProp.GetValue(currentTarget);
                            if (targetList is null)
                            {
                                currentProp.SetValue(currentTarget, deserializedValue);
                            }
                            else
                            {
                                foreach (var item in listValue)
                                {
                                    ((IList)targetList).Add(item);
                                }
                            }
                        }
                        else
                        {
                            currentProp.SetValue(currentTarget, deserializedValue);
                        }
                    }
                    else if (currentTarget is IList listToModify)
                    {
                        // The item type is the first generic argument, or object for non-generic
                        // lists.
                        var type = listToModify.GetType();
                        var itemType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                        var deserializedValue = _deserializeValue(op.value!, itemType);

                        var lastPart = pathParts.Last();
                        if (lastPart == "-")
                        {
                            listToModify.Add(deserializedValue);
                        }
                        else if (int.TryParse(lastPart, out var index))
                        {
                            // replace overwrites the item at the index; add inserts there and
                            // shifts later items up by one.
                            switch (op.op)
                            {
                                case "replace":
                                    listToModify[index] = deserializedValue;
                                    break;
                                case "add":
                                    listToModify.Insert(index, deserializedValue);
                                    break;
                            }
                        }
                    }
                }
                else if (op.OperationType == OperationType.Remove && currentProp != null)
                {
                    // A property removal sets the property to null.
                    currentProp.SetValue(currentTarget, null);
                }
            }
            catch (Exception e)
            {
                _onError?.Invoke(e);
            }
        }

        // Removals are grouped per list and run from the highest index down, so earlier removals
        // don't shift the indexes of later ones; clears (-1) run last in their group. Example:
        // removes at 1 and 3 on [a,b,c,d] first remove index 3 to give [a,b,c], then index 1 to
        // give [a,c].
        var groupedlistOps = listOps
            .GroupBy(x => x.List)
            .SelectMany(group => group.OrderByDescending(x => x.Index));

        foreach (var item in groupedlistOps)
        {
            if (item.Index == -1)
            {
                item.List.Clear();
            }
            else
            {
                item.List.RemoveAt(item.Index);
            }
        }

        return obj;
    }

    /// <summary>
    /// Only usable with the JSON-options constructor; otherwise it throws ArgumentNullException.
    /// </summary>
    public string Json(T obj1, T obj2)
    {
        ArgumentNullException.ThrowIfNull(_jsonSerializerOptions);
        var patchDocument = this.Build(obj1, obj2);
        return Serialize(patchDocument);
    }

    /// <summary>
    /// Writes each operation as an object with op, path and, if present, value; the path is passed
    /// through the formatter once more.
    /// </summary>
    public string Serialize(IJsonPatchDocument patch)
    {
        var operations = patch.GetOperations();
        var array = new JsonArray();
        foreach (var operation in operations)
        {
            var operationNode = new JsonObject
            {
                ["op"] = operation.op,
                ["path"] = _pathFormatter(operation.path)
            };

            // Null values are left out of the output.
            if (operation.value is not null)
            {
                // With the JSON-options serializer, objects and lists are already JSON text here,
                // so they are written as string values holding that text.
                operationNode["value"] = JsonValue.Create(_serializeValue(operation.value));
            }

            array.Add(operationNode);
        }
        return array.ToJsonString(_jsonSerializerOptions);
    }

    // Object comparison
    private void CompareObjects(object? obj1, object? obj2, string path, JsonPatchDocument patch)
    {
        // The trailing slash is trimmed for this level's own operations, so "/" becomes the empty
        // path.
        var normalizedPath = _pathFormatter(path.TrimEnd('/'));

        // Null handling
        if (obj1 == null && obj2 == null)
            return;

        // When one side is null, the result is a single add of the whole new value or a single
        // remove of the path.
        if (obj1 == null)
        {
            patch.Add(normalizedPath, _serializeValue(obj2));
            return;
        }

        if (obj2 == null)
        {
            patch.Remove(normalizedPath);
            return;
        }

        // Dispatches on obj1's runtime type: primitive values are compared directly, enumerables
        // go to CompareCollections, and anything else recurses into its properties.
        Type type = obj1.GetType();

        // Primitive value
        if (type.IsPrimitive())
        {
            if (!type.PrimitiveEquals(obj1, obj2))
            {
                patch.Replace(normalizedPath, _serializeValue(obj2));
            }
        }
        else if (typeof(IEnumerable).IsAssignableFrom(type))
        {
            CompareCollections(obj1 as IEnumerable, obj2 as IEnumerable, path, patch);
        }
        else // complex object → recurse properties
        {
            // Takes writable public instance properties, one per name, in name order so the patch
            // order is stable from run to run.
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                 .Where(e => e.CanWrite)
                                 .GroupBy(e => e.Name)
                                 .Select(e => e.First())
                                 .OrderBy(e => e.Name);
            foreach (var prop in properties)
            {
                // The accumulated path already ends with a slash, so "/Address/" and City give
                // "/Address/City".
                var newPath = path + _pathFormatter(prop.Name);
                var normalizedNewPath = _pathFormatter(newPath);
                var value1 = prop.GetValue(obj1);
                var value2 = prop.GetValue(obj2);

                // Primitives / simple value
                if (prop.PropertyType.IsPrimitive())
                {
                    // Which side is null decides the operation: remove when the new value is null,
                    // add when the old one is, and replace otherwise.
                    if (!prop.PropertyType.PrimitiveEquals(value1, value2))
                    {
                        if (value2 is null)
                            patch.Remove(normalizedNewPath);
                        else if (value1 is null)
                            patch.Add(normalizedNewPath, _serializeValue(value2));
                        else
                            patch.Replace(normalizedNewPath, _serializeValue(value2));
                    }
                }
                else if (typeof(IEnumerable).IsAssignableFrom(prop.PropertyType))
                {
                    // A trailing slash is passed so that element indexes append directly to the
                    // path.
                    CompareCollections(value1 as IEnumerable, value2 as IEnumerable, newPath + "/", patch);
                }
                else // nested object
                {
                    CompareObjects(value1, value2, newPath + "/", patch);
                }
            }
        }
    }

    // Collection comparison
    private void CompareCollections(IEnumerable? col1, IEnumerable? col2, string path, JsonPatchDocument patch)
    {
        var normalizedPath = _pathFormatter(path.TrimEnd('/'));

        // A null collection is treated as empty, so null compared with an empty collection
        // produces no operation.
        var list1 = col1?.Cast<object?>().ToList() ?? [];
        var list2 = col2?.Cast<object?>().ToList() ?? [];

        // Empty cases
        if (list1.Count == 0 && list2.Count == 0)
        {
            return;
        }

        // An empty old list gets one add of the whole new list. An emptied list gets one remove of
        // its path, which ApplyPatch turns into a clear.
        if (list1.Count == 0)
        {
            patch.Add(normalizedPath, _serializeValue(list2));
            return;
        }

        if (list2.Count == 0)
        {
            patch.Remove(normalizedPath);
            return;
        }

        // Linear compare / index-based diff
        int maxLength = Math.Max(list1.Count, list2.Count);
        // Elements are compared position by position, so inserting at the front reports every
        // later position as changed. Example: [1,2] against [1,2,3] gives one add of 3 at ".../-",
        // and [1,2,3] against [1] gives removes at indexes 1 and 2.
        for (int i = 0; i < maxLength; i++)
        {
            var newPath = path + i;
            var normalizedNewPath = _pathFormatter(newPath);

            if (i >= list1.Count)
            {
                // Extra new elements are appended through the "-" segment rather than by index.
                patch.Add(_pathFormatter(normalizedPath + "/-"), _serializeValue(list2[i]));
            }
            else if (i >= list2.Count)
            {
                patch.Remove(normalizedNewPath);
            }
            // handle nulls inside elements
            else if (list1[i] == null && list2[i] != null)
            {
                // A change between null and non-null at a position becomes a replace with the new
                // value, which may itself be null.
                patch.Replace(normalizedNewPath, _serializeValue(list2[i]));
            }
            else if (list1[i] != null && list2[i] == null)
            {
                patch.Replace(normalizedNewPath, _serializeValue(list2[i]));
            }
            // recurse
            else if (list1[i] != null && list2[i] != null)
            {
                // The element type comes from the old list's element. Primitives are compared
                // directly, and other elements recurse with the index as a path segment.
                var type = list1[i]!.GetType();
                if (type.IsPrimitive())
                {
                    if (!type.PrimitiveEquals(list1[i], list2[i]))
                    {
                        patch.Replace(normalizedNewPath, _serializeValue(list2[i]));
                    }
                }
                else
                {
                    CompareObjects(list1[i], list2[i], newPath + "/", patch);
                }
            }
        }
    }
}
