/*
 * Adds display text and enablement flags to the create form. Name and Description start as null
 * despite their non-nullable type.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Shared.Rules
{
	public record RuleSettingModel : RuleSettingCreateForm
	{
		public string Name { get; set; } = null!;

		public string Description { get; set; } = null!;

		public bool CanBeDisabled { get; set; }

		/// <summary>
		/// Passes !DisabledOn.HasValue as the second argument to Get. With DisabledOn unset, that
		/// value is true.
		/// </summary>
		public bool IsEnabled { get => Get(nameof(IsEnabled), !DisabledOn.HasValue); set => Set(value, nameof(IsEnabled)); }
	}
}
