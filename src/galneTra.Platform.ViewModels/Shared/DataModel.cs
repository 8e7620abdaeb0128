namespace galneTra.Platform.ViewModels.Shared;

/// <summary>
///   Used to represents data statistic
/// </summary>
public record DataModel : Standard.Models.Model
{
	public string Name        { get; set; }
	public string Description { get; set; }

	/// <summary>
	/// The counts are kept as text, so they can be shown as given.
	/// </summary>
	public string CreatedCount { get; set; }
	public string DeletedCount { get; set; }
}
