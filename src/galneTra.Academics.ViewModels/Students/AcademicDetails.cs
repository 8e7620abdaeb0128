/*
 * Holds a student's academic placement: nullable campaign and track ids, an array of group ids,
 * and display strings whose labels come from resource classes through Display attributes. Every
 * property is a plain get/set over its own private field, with no validation, no change
 * notification and no link between the ids and the strings. The strings are filled in separately,
 * so setting TrackId does not update Track, and GroupIds does not drive Groups or AllGroups.
 * Several properties share one label resource, so a form shows them under the same caption.
 */
using galneTra.Platform.Standard;
using Lang = galneTra.Platform.Standard.Lang;
using galneTra.Platform.Standard.Models.Identifier;
using System;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Students
{
    /// <summary>
    /// As a record, equality compares the fields, and the GroupIds array is compared by reference
    /// rather than by its contents.
    /// </summary>
    public record AcademicDetails
    {
        /// <summary>
        /// Stays null until assigned, so a new instance has no campaign.
        /// </summary>
        public Id? CampaignId
        {
            get => _CampaignId;
            set
            {
                _CampaignId = value;
            }
        }
        private Id? _CampaignId;

        public Id? TrackId
        {
            get => _TrackId;
            set
            {
                _TrackId = value;
            }
        }
        private Id? _TrackId;

        /// <summary>
        /// There is no initializer, so this is null on a new instance, and readers must handle null
        /// as well as an empty array.
        /// </summary>
        public Id[] GroupIds
        {
            get => _GroupIds;
            set
            {
                _GroupIds = value;
            }
        }
        private Id[] _GroupIds;

        /// <summary>
        /// Takes its label from the platform Lang resources, while every other label here comes
        /// from Resources.R.
        /// </summary>
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Campaign))]
        public string Campaign
        {
            get => _Campaign;
            set
            {
                _Campaign = value;
            }
        }
        private string _Campaign;

        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.Track))]
        public string Track
        {
            get => _Track;
            set
            {
                _Track = value;
            }
        }
        private string _Track;

        /// <summary>
        /// A value type with no initializer, so it holds default(DateTimeOffset) until set rather
        /// than null.
        /// </summary>
        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.ExpiryDate))]
        public DateTimeOffset ExpiryDate
        {
            get => _ExpiryDate;
            set
            {
                _ExpiryDate = value;
            }
        }
        private DateTimeOffset _ExpiryDate;

        /// <summary>
        /// Uses the same Track label as Track, so the two look alike on a form.
        /// </summary>
        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.Track))]
        public string CurrentTrack
        {
            get => _CurrentTrack;
            set
            {
                _CurrentTrack = value;
            }
        }
        private string _CurrentTrack;

        /// <summary>
        /// Shares the Group label with Group.
        /// </summary>
        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.Group))]
        public string CurrentGroupLevel
        {
            get => _CurrentGroupLevel;
            set
            {
                _CurrentGroupLevel = value;
            }
        }
        private string _CurrentGroupLevel;

        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.Group))]
        public string Group
        {
            get => _Group;
            set
            {
                _Group = value;
            }
        }
        private string _Group;

        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.Groups))]
        public string Groups
        {
            get => _Groups;
            set
            {
                _Groups = value;
            }
        }
        private string _Groups;

        /// <summary>
        /// Shown under the Tracks label even though the property is named Branches.
        /// </summary>
        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.Tracks))]
        public string Branches
        {
            get => _Branches;
            set => _Branches = value;
        }
        private string _Branches;

        /// <summary>
        /// Uses the same Groups label as Groups.
        /// </summary>
        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.Groups))]
        public string AllGroups
        {
            get => _AllGroups;
            set
            {
                _AllGroups = value;
            }
        }
        private string _AllGroups;

        [Display(ResourceType = typeof(Resources.R), Name = nameof(Resources.R.BillingPlan))]
        public string BillingPlan
        {
            get => _BillingPlan;
            set
            {
                _BillingPlan = value;
            }
        }
        private string _BillingPlan;
    }
}
