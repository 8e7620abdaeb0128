/*
 * Declares the nullable-annotation attributes as internal sealed partial classes, each allowed
 * once per target and not inherited by derived types. NullableAttribute holds flag bytes per type
 * position, while NullableContextAttribute holds one flag for a whole declaration.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace System.Runtime.CompilerServices
{
#nullable enable
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field |
                    AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue |
                    AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        // This API is used by the compiler for C# 8 nullable references.

        public NullableAttribute(byte nullableFlags)
        {
            // Wrapping the single byte in a one-element array gives both constructors the same
            // array shape.
            NullableFlags = new[] { nullableFlags };
        }

        public NullableAttribute(byte[] nullableFlags)
        {
            // The array is stored by reference, not duplicated.
            NullableFlags = nullableFlags;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        // This API is used by the compiler for C# 8 nullable references.

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
