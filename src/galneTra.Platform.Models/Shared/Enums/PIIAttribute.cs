namespace galneTra.Platform.Models.Shared.Enums
{
    using System;

    /// <summary>
    /// Indicates a class or enum is personally-identifiable information (PII).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property)]
    public sealed class PIIAttribute : Attribute
	{
	}
}
