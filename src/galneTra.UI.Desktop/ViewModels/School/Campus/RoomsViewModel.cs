/*
 * Lists one school's buildings, loaded through the room client for the given school id, with title
 * and empty-list texts taken from Lang.
 */
using galneTra.App.Sdk.Campus;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.ViewModels.Campus.Buildings;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.UI.Desktop.ViewModels.School.Campus;

public class RoomsViewModel : ReactiveListView<BuildingModel> {
   public RoomsViewModel(Id schoolId, RoomClient client) {
      Title = Lang.Classrooms;

      TitleText       = Lang.No_Room_Yet;
      DescriptionText = Lang.When_you_add_rooms_they_will_show_up_here;
      ActionText      = Lang.Add_A_Room;

      // No onItem is given, so each building merges into Items.
      Command = Of(() => client.Buildings(schoolId));
   }
}
