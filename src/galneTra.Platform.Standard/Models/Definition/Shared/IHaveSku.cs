using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// SKU is a Stock Keeping Unit, is a set of letters and/or numbers that identifies an inventory item
/// </summary>
public interface IHaveSku
{
    /// <summary>
    /// an internal sku is used for private operations - it's like a private barcode
    /// </summary>
    string? Sku { get; }
}
