/*
 * Holds the editable fields of an activity: name, colour, description and four requirement flags.
 * Every value goes through the inherited Model Get/Set store rather than a backing field, and
 * Description fulfils IHaveDescription. Nothing here checks the values or ties the flags to one
 * another.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Studies.Activities.Forms
{
    public record ActivityUpdateForm : Model, IHaveDescription
    {
        public string Name
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Color
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Description
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The four flags are independent settings, and nothing in this record enforces a relation
        /// between them.
        /// </summary>
        public bool IsGraded
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsAttendanceTaken
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsStaffRequired
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsRoomRequired
        {
            get => Get<bool>();
            set => Set(value);
        }
    }
}
