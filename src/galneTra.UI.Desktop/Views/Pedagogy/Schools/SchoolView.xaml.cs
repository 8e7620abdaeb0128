/*
 * Lists every school with an empty or error state control. Create and edit open AddSchool and
 * reload the list when it reports a change. A file upload is followed, once it has finished, by a
 * save of the bound form through Executed.
 */
using System.CodeDom.Compiler;
using System.Threading.Tasks;
namespace galneTra.UI.Desktop.Views.Pedagogy.Schools;

using App.Sdk.Schools;
using Platform.ViewModels.Schools;
using Platform.ViewModels.Schools.Forms;
using Platform.Standard.Models.Definition.Entities;
using Platform.Standard.Models.Indentifier;
using Platform.WPF.Shared.Telemetry;
using System;
using System.Windows;
using Components;
using Platform.Models.Shared.Enums;
using System.Windows.Controls;

public partial class SchoolView
{
    public SchoolView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        Refresh();
    }

    protected override async void Upload_File_OnClick(object sender, RoutedEventArgs e)
    {
        // The base handler is async void and cannot be awaited, so the upload it makes is awaited
        // here, and the save follows it once the file's id is on the form.
        await UploadFile(fileId => ((UpdateSchoolForm)((FrameworkElement)sender).DataContext).LogoId = fileId);
        // Executed does not read its arguments, so nulls are passed.
        Executed(null, null);
    }

    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        await Save<SchoolClient, SchoolModel, CreateSchoolForm, UpdateSchoolForm>(_form);
     }

    void Create_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        App.ShowForm(new AddSchool(),changed: _ => Refresh());
    }


    void Edit_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);

        var item = (IHaveId<Id>) ((Button) sender).DataContext;

        // Rows without a stored id have nothing to edit and are skipped.
        if (item.Id.IsEmpty)
            return;
        
        App.ShowForm(new AddSchool(item.Id),changed: _ => Refresh());
    }

    void Refresh()
    {
        App.Run(_items,
                () => App.Get<SchoolClient>().All(),
                onLastItem: () =>
                {
                    // The empty-state control is shown only when the last item arrives and the
                    // list is still empty.
                    _state.Visibility = _items.Items.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
                },
                onError: error =>
                {
                    // On a load error the state control becomes a warning and shows the exception
                    // message.
                    _state.UxState  = UxState.Warning;
                    _state.TitleText = error.Message;
                });
    }
}
