/*
 * Adds the ids a new class is created under: group, discipline and activity are non-nullable Ids,
 * while campaign and term may stay null.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Studies.Classes.Forms;

public record ClassCreateForm : ClassUpdateForm
{
    #region Recursive properties
    public Id GroupId
    {
        get;
        set;
    }

    public Id DisciplineId
    {
        get;
        set;
    }

    public Id ActivityId
    {
        get;
        set;
    }

    public Id? CampaignId
    {
        get;
        set;
    }

    public Id? TermId
    {
        get;
        set;
    }
    #endregion
}
