/*
 * Shows the buildings of one school, read through RoomClient, with the title, empty-state texts
 * and add-room label taken from the resource table.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.App.Sdk.Campus;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class RoomsViewModel : ReactiveListView<BuildingModel, galneTra.Academics.ViewModels.Campus.Rooms.RoomModel, RoomClient>
{
    public RoomsViewModel(Id schoolId, RoomClient client)
    {
        Title = galneTra.Academics.ViewModels.Resources.R.Classrooms;
        TitleText = galneTra.Academics.ViewModels.Resources.R.No_Room_Yet;
        DescriptionText = galneTra.Academics.ViewModels.Resources.R.When_you_add_rooms_they_will_show_up_here;
        LeftActionText = galneTra.Academics.ViewModels.Resources.R.Add_A_Room;

        Command = Of(ReadFunc, null);

        IAsyncEnumerable<BuildingModel> ReadFunc() => client.Buildings(SearchConfig);

        // Passed to Buildings to fill its query filter; setting SchoolId from the constructor
        // argument limits every read to that school.
        void SearchConfig(QueryFilter a)
        {            
            a.SchoolId = schoolId;
        }
    }
}
