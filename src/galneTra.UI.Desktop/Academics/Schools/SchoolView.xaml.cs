/*
 * Lists the account's schools and lets the user create, edit and delete them, change a school's
 * image and edit its document header. Refresh loads all schools from SchoolClient into _items
 * through App.Run. The empty-state panel shows when no schools come back, and it becomes an error
 * display when loading fails. Each action re-runs Refresh after its form or request finishes, and
 * create, edit and delete also reload the account. The edit, delete and header handlers return
 * early when the clicked element's DataContext is not a usable school.
 */
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations;

namespace galneTra.UI.Desktop.Academics.Schools;

public partial class SchoolView : FormBase<SchoolView, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>
{
    public SchoolView()
    {
        InitializeComponent();
        this.TrackPageView();
        Refresh();
    }

    #region Event Handlers

    protected override async void Upload_File_OnClick(object sender, RoutedEventArgs e)
    {
        // The base handler is async void and cannot be awaited, so the upload it makes for a school
        // row (filed under the school's organization) is awaited here before the form is saved.
        var school = (SchoolModel)((FrameworkElement)sender).DataContext;
        await UploadFile(fileId => SetImageId(school, fileId),
                         queryFilter => queryFilter.With(school.Organization.Id, EntityKind.Of<OrganizationModel>()));
        // Calls the save handler directly, so the image id that was just set is saved right after
        // the upload.
        Executed(null, null);
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e) => await Save(_form);

    private void Create_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();

        App.ShowForm(new AddSchool(), async _ =>
        {
            await Task.Delay(TimeSpan.FromSeconds(5)); // Just so the animation can fully finish
            await App.UpdateAccount();
            Refresh();
        });
    }

    private void Edit_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();

        var model = (IHaveId<Id>) ((Button) sender).DataContext;
        // An empty id means there is no saved entity to edit, so no form is opened.
        if (model.Id.IsEmpty)
        {
            return;
        }

        App.ShowForm(new AddSchool(model.Id), async _ =>
        {
            await Task.Delay(TimeSpan.FromSeconds(5)); // Just so the animation can fully finish
            await App.UpdateAccount();
            Refresh();
        });
    }

    private void Delete_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();

        var dataContext = ((Button) sender).DataContext;
        if (dataContext is not SchoolModel form)
        {
            return;
        }

        // The confirmation message puts the school's organization name first, followed by a line
        // break. The delete request runs only if the user confirms.
        App.Ask(string.Format(galneTra.Academics.ViewModels.Resources.R.Are_you_sure_you_want_to_delete__0___1_This_will_delete_all_the_school_data_and_cannot_be_undone_, form.Organization.Name, Environment.NewLine), default, galneTra.Platform.Standard.Lang.Delete.ToUpper(), async () =>
        {
            try
            {
                await App.Get<SchoolClient>().DeleteByIdAsync(form.Id);
            }

            catch (Exception ex)
            {
                ex.Log();
                await App.ShowError(ex, true);
            }

            finally
            {
                // The finally block runs on both success and failure, so the list and account are
                // re-read even when the delete threw.
                Refresh();
                await App.UpdateAccount();
            }
        });
    }

    private void EditDocumentHeader_OnClick(object sender, RoutedEventArgs e)
    {
        this.TrackClick();

        // The pattern walks from the menu item to its context menu's placement target to find the
        // school row. A menu item that is not directly inside a ContextMenu is ignored.
        if (((MenuItem) sender).Parent is not ContextMenu { PlacementTarget: FrameworkElement { DataContext: SchoolModel form } })
        {
            return;
        }

        App.ShowForm(new EditDocumentHeader(form), _ => Refresh());
    }

    #endregion Event Handlers

    private void Refresh()
    {
        App.Run
        (
            _items,
            () => App.Get<SchoolClient>().All(),
            null,
            null,
            null,
            _ =>
            {
                // The empty-state panel shows only when the load produced no items.
                _state.Visibility = _items.Items.Count > 0
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            },
            error =>
            {
                // On failure, the same empty-state control switches to its error state and shows
                // the error's title and detail.
                _state.UxState = UxState.Error;
                _state.TitleText = error.Title;
                _state.DescriptionText = error.Detail;
            }
        );
    }
}
