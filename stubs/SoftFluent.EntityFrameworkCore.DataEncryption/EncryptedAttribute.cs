// Stand-in for the SoftFluent.EntityFrameworkCore.DataEncryption package: the [Encrypted] marker the models put on secret columns.
namespace SoftFluent.ComponentModel.DataAnnotations;

/// <summary>Marks a property whose column value is meant to be stored encrypted.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class EncryptedAttribute : Attribute;
