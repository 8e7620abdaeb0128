/*
 * Exposes a nullable DisabledOn timestamp that is stored through the base Model's Get and Set by
 * property name rather than in a backing field.
 */
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Shared.Rules;

public record RuleSettingUpdateForm : Standard.Models.Model
{
	[Display(Name        = "DisabledOn")]
	public DateTimeOffset? DisabledOn
	{
		get => Get<DateTimeOffset?>(nameof(DisabledOn));
		set => Set(value, nameof(DisabledOn));
	}
}
