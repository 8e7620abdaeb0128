/*
 * Editable local server fields. Name, Description and Domain go through the base Model's Get and
 * Set helpers, while Address is a plain auto-property.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;

namespace galneTra.Portal.ViewModels.LocalServers.Forms;

public record class LocalServerUpdateForm : Model
{
    public string? Name
    {
        get => Get<string>();
        set => Set(value);
    }

    public string? Description
    {
        get => Get<string>();
        set => Set(value);
    }

    public string? Domain
    {
        get => Get<string>();
        set => Set(value);
    }

    public AddressUpdateForm? Address { get; set; }

    protected LocalServerUpdateForm(LocalServerUpdateForm original) : base(original)
    {
        // Only Address is copied here, because it is the one property here with its own backing
        // field.
        Address = original.Address;
    }

    public LocalServerUpdateForm() { }
}
