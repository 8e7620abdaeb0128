/*
 * Editable building fields, each read and written through the base Model's Get and Set instead of
 * its own field; Capacity, unlike the text fields, cannot be null.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Campus.Buildings.Forms;

public record UpdateBuildingForm : Model, IHaveName, IHaveDescription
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
    
    public int Capacity
    {
        get => Get<int>();
        set => Set(value);
    }
}
