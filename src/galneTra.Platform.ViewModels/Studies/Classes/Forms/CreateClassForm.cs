/*
 * Adds to the class edit fields the ids a new class is tied to: group, discipline and activity
 * always, and campaign and term optionally through nullable ids.
 */
namespace galneTra.Platform.ViewModels.Studies.Classes.Forms;

public record CreateClassForm : UpdateClassForm
{
	private Id groupId;
	private Id disciplineId;
	private Id activityId;
	private Id? campaignId;
	private Id? termId;

	public Id GroupId
	{
		get => groupId;
		set => groupId = value;
	}

	public Id DisciplineId
	{
		get => disciplineId;
		set => disciplineId = value;
	}

	public Id ActivityId
	{
		get => activityId;
		set => activityId = value;
	}

	public Id? CampaignId
	{
		get => campaignId;
		set => campaignId = value;
	}

	public Id? TermId
	{
		get => termId;
		set => termId = value;
	}
}
