/*
 * Extends the class creation form with optional loaded Discipline and Activity models, held in
 * plain auto-properties outside the base Model's keyed Get and Set storage.
 */
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Classes.Forms;
using galneTra.Academics.ViewModels.Studies.Disciplines;

namespace galneTra.Academics.ViewModels.Studies.Classes;

public record ClassModel : ClassCreateForm
{
    #region Recursive properties
    public DisciplineModel? Discipline
    {
        get;
        set;
    }

    public ActivityModel? Activity
    {
        get;
        set;
    }
    #endregion
}
