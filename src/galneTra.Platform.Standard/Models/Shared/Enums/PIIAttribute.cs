/*
 * Marker attribute with no members, for classes, enums and properties.
 */
using System;

namespace galneTra.Platform.Standard.Models.Shared.Enums;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property)]
public sealed class PIIAttribute : Attribute
{
}
