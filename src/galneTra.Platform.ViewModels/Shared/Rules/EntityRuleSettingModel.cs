/*
 * Groups rule settings under a name and description, in an observable collection that starts
 * empty.
 */
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Shared.Rules
{
	public record EntityRuleSettingModel
	{
		public string Name { get; set; } = null!;
		
		public string Description { get; set; } = null!;

		public ObservableCollection<RuleSettingModel> Rules { get; set; } = new();
	}
}
