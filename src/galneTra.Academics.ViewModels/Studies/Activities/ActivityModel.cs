/*
 * Extends the activity create form with room data for display: a TotalRooms text, an IsInRoom flag
 * and the list of rooms. Each is a plain get/set over a private field, and none is computed from
 * another, so TotalRooms is not derived from Rooms.
 */
using galneTra.Academics.ViewModels.Campus.Rooms;
using System.Collections.ObjectModel;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;

namespace galneTra.Academics.ViewModels.Studies.Activities
{
    public record ActivityModel : ActivityCreateForm
    {
        public string TotalRooms
        {
            get => _TotalRooms;
            set
            {
                _TotalRooms = value;
            }
        }
        private string _TotalRooms;

        public bool IsInRoom
        {
            get => _IsInRoom;
            set
            {
                _IsInRoom = value;
            }
        }
        private bool _IsInRoom;

        /// <summary>
        /// Starts as an empty collection so callers can add rooms without a null check. Assigning a
        /// new collection replaces the list outright, and record equality compares it by reference.
        /// </summary>
        public ObservableCollection<RoomModel> Rooms
        {
            get => _Rooms;
            set
            {
                _Rooms = value;
            }
        }
        private ObservableCollection<RoomModel> _Rooms = new ObservableCollection<RoomModel>();
    }
}
