using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Shared.Extensions;

/// <summary>
/// Server calls that wait for the user (the SDK hands them over unstarted, as OperationClient's Approve and Decline), and the
/// screen that shows the entity an operation is about.
/// </summary>
public static class OperationExtensions
{
    /// <summary>
    /// Asks first; the call runs only on yes, and a failure is shown.
    /// </summary>
    public static Task Confirm(this Func<Task> call, string title, string message)
        => App.Ask(message, title, R.Continue.ToUpper(), () => App.Run(call));

    /// <summary>
    /// Asks for a text (<paramref name="message"/> being its label); the call runs with it unless the dialog is cancelled.
    /// </summary>
    public static Task AskInput(this Func<string, Task> call, string title, string message)
        => App.ShowForm(title, null, null, message, R.Continue.ToUpper(), text => _ = App.Run(() => call(text)));

    /// <summary>
    /// The form that opens the entity for editing, for the kinds the desktop has one for; null for the others.
    /// </summary>
    public static UserControl? Read(this EntityKind kind, Id? id)
    {
        var entityId = id ?? Id.Empty;
        if (kind == EntityKind.Of<StudentModel>()) return new Academics.Students.AddStudent(entityId);
        if (kind == EntityKind.Of<StaffModel>()) return new Platform.Staffs.AddStaff(entityId);
        if (kind == EntityKind.Of<SchoolModel>()) return new Academics.Schools.AddSchool(entityId);
        if (kind == EntityKind.Of<CampaignModel>()) return new Academics.Schools.Campaigns.AddCampaign(entityId);
        return null;
    }
}
