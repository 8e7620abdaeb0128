/*
 * Adds a list of rule creation forms, starting empty, which hides the base RRules list.
 */
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Scheduling.Availabilities.Forms;
public record CreateAvailabilityForm : UpdateAvailabilityForm
{
    public ObservableCollection<CreateRRuleForm> RRules { get; set; } = [];
}
