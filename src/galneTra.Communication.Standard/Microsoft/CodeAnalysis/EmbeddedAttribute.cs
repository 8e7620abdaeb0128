/*
 * Declares an empty, internal, sealed EmbeddedAttribute under Microsoft.CodeAnalysis.
 */
#pragma warning disable IDE0130

#nullable enable

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    { }
}
