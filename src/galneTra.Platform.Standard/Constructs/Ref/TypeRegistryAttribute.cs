/*
 * Marks an interface with a required category string and an optional Type; a null category throws
 * at construction.
 */
using System;

namespace galneTra.Platform.Standard.Constructs.Ref
{
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class TypeRegistryAttribute : Attribute
    {
        public TypeRegistryAttribute(string category)
        {
            Category = category ?? throw new ArgumentNullException(nameof(category));
        }


        public string Category { get; }
        public Type? Attribute { get; set; }
    }
}
