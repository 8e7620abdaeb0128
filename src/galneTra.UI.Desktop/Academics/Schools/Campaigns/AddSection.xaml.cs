/*
 * Shows a form for creating or editing a section of the current workspace organization. The
 * constructor either prepares a blank model or loads one by id, and returns it together with a
 * subtitle label. The continuation then resets the model and binds it to _form. Executing the
 * command saves through the FormBase Save.
 */
using System;
using System.Windows;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Campaigns;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;

namespace galneTra.UI.Desktop.Academics.Schools.Campaigns;

public partial class AddSection : FormBase<AddSection, SectionClient, SectionModel, SectionCreateForm, SectionUpdateForm>
{
    public AddSection(Id? id = default)
    {
        InitializeComponent();
        
        WpfLogger.TrackPageView<AddSection>(this);
        
        Title = Lang.Section;
        Description = Lang.Section_Description;

        App.Run(async () =>
        {
            // The default argument is null. The returned tuple lets the continuation set SubTitle
            // to the create or edit label along with the model.
            if (id.IsEmpty())
            {
                return (Creating: R.Creating, Model: new SectionModel
                {
                    Name = null,
                    OrganizationId = App.Settings.Workspace.Id
                });
            }
                
            return (Creating: Lang.Editing, Model: await App.Get<SectionClient>().ByIdAsync(id));
        },
            e =>
            {
                var (creating, model) = e;
                    
                SubTitle = creating;
                model.Reset();
                    
                _form.DataContext = model;
            });
    }

    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        await Save(form: _form);
    }
}
