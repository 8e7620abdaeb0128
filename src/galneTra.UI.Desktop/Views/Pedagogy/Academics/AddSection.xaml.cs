/*
 * Opens a section form and binds either a new SectionModel for the current school or the section
 * loaded by id to _form; Executed saves it through Save.
 */
namespace galneTra.UI.Desktop.Views.Pedagogy.Academics;

/// <summary>
///     Interaction logic for AddSection.xaml
/// </summary>
public partial class AddSection
{
    public AddSection(Id id = new())
    {
        InitializeComponent();

        Tracky.TrackPageView(this);
        
        Dispatcher.InvokeAsync(async () =>
        {
            Title = Lang.Section;
            SubTitle = Lang.Creating;
            // A new section starts with a null Name, and its SchoolId ties it to the signed-in
            // account's school. Only edit mode switches the subtitle to Editing.
            if (id == Id.Empty)
            {
                _form.DataContext = new SectionModel
                {
                    Name = null,
                    SchoolId = App.Settings.Account.SchoolId
                };
            }
            else
            {
                SubTitle = Lang.Editing;
                _form.DataContext = await App.Get<SectionClient>().ByIdAsync(id);
            }
        });
    }
    
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save<SectionClient, SectionModel>(_form);
    }
}
