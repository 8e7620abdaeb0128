/*
 * Lets the user edit the four left and four right header lines an organization prints on its
 * generated documents. The constructor records the school's organization id, then asynchronously
 * loads that organization and binds its current header, or an empty form, to the editor.
 * CanExecute enables saving only once that form is bound. Executed sends every line as a JSON
 * Patch replace to the organization's document-header update and closes the form. Errors in either
 * step are logged and shown.
 */
using galneTra.Platform.ViewModels.Organizations.Settings.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using Microsoft.AspNetCore.JsonPatch;
using static galneTra.App.Sdk.Extensions;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.App.Sdk.Schools;
using Microsoft.Extensions.Logging;
using galneTra.Academics.ViewModels.Schools.Forms;
using System.Windows.Input;
using galneTra.Platform.ViewModels;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Academics.Schools;

public partial class EditDocumentHeader : UserControl
{
    #region Public Properties

    public string Title { get; set; }
    public string SubTitle { get; set; }
    #endregion
    
    private readonly Id _organizationId;
    public EditDocumentHeader(SchoolModel school)
    {
        // The id is captured once so the load and the save target the same organization.
        _organizationId = school.Organization.Id;
        // The title joins the edit label, the lowercased "for" text and the school name.
        Title = $"{R.Edit_document_header} {R.For.ToLower()} {school.Name}";
        SubTitle = R.Content_displayed_at_the_top_of_all_generated_documents__report_cards__transcripts__certificates__etc____ + Environment.NewLine + 
                    R.Including_country__ministry__and_school_headers__Customizable_for_consistent__professional_output_;

        InitializeComponent();
        // The control is its own data context so its bindings can reach Title and SubTitle; the
        // form part gets its own context below.
        DataContext = this;
        WpfLogger.TrackPageView(this);

        Dispatcher.InvokeAsync(async () =>
        {
            try
            {
                // Get the organization and fill the document header form with its current settings
                var organization = await App.Get<OrganizationClient>().ByIdAsync(_organizationId);
                // A missing organization, setting or header falls back to a blank form, so the
                // editor is bound after any load that does not throw.
                var form = organization?.Setting?.DocumentHeader ?? new DocumentHeaderUpdateForm();
                // Set the data context to the document header form for editing
                _form.DataContext = form;
            }
            catch (Exception e)
            {
                // On a load failure the form stays unbound, which keeps CanExecute false and
                // saving disabled.
                WpfLogger.Log(e);
                await App.ShowError(e, true);
            }
        });
    }

    // Command can execute handler to manage the form
    void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = _form.DataContext is DocumentHeaderUpdateForm;
    }

    // Save document header
    async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);
        try
        {
            if (_form.DataContext is not DocumentHeaderUpdateForm form) return;
            // All eight lines are replaced, not just the changed ones, so each save sends the full
            // header, empty lines included.
            JsonPatchDocument<DocumentHeaderUpdateForm> patch = new ();

            patch.Replace(f => f.LeftLine1, form.LeftLine1);
            patch.Replace(f => f.LeftLine2, form.LeftLine2);
            patch.Replace(f => f.LeftLine3, form.LeftLine3);
            patch.Replace(f => f.LeftLine4, form.LeftLine4);

            patch.Replace(f => f.RightLine1, form.RightLine1);
            patch.Replace(f => f.RightLine2, form.RightLine2);
            patch.Replace(f => f.RightLine3, form.RightLine3);
            patch.Replace(f => f.RightLine4, form.RightLine4);

            // The form closes only after the update returns; on failure it stays open with the
            // user's edits.
            await App.Get<OrganizationClient>().UpdateDocumentHeader(_organizationId, patch);
            
            App.ShowSuccess(R.Document_header_updated_successfully);
            App.CloseForm();
        }
        catch (Exception ex)
        {
            WpfLogger.Log(ex);
            await App.ShowError(ex, true);
        }
    }
}
