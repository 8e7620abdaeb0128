/*
 * Dashboard view model with no members beyond those inherited from Model.
 */
using galneTra.Platform.Standard.Models;

using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Analytics.Dashboards;
public record DashboardModel : Model
{
}
