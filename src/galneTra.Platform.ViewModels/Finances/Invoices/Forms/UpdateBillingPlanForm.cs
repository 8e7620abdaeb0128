/*
 * Holds the editable name and description of a billing plan, both stored through the Get and Set
 * members inherited from Model rather than in fields of their own; the create form builds on this
 * record.
 */
using Humanizer;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Finances.Invoices.Forms;

/**
 * <summary>
 *  Represents a form for updating a billing plan.
 * </summary>
 */
public record UpdateBillingPlanForm : Model, IHaveName, IHaveDescription
{
    /**
     * <summary>
     *  The name of the billing plan.
     *  i.e. `Tut Fee 1Q`, `Stationary`.
     * </summary>
     */
    public String Name
    {
        get => Get<String>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The description of the billing plan.
     *  i.e, `The first quarter tuition 
     *  fee for the 2022 academic year`.
     * </summary>
     */
    public String Description
    {
        get => Get<String>();
        set => Set(value);
    }
}
