/*
 * Builds the full student view model on top of the create form by adding an approval link, an
 * account book id, academic details and a search summary. It is marked [Approval] and implements
 * the approval, entity-model and academic-details interfaces. Account hides the base form's
 * Account with an AccountModel, read from the inherited store with a new AccountModel as the
 * default. FullName and SearchModel have no storage of their own and are worked out from Account
 * and Academics on every read.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security.Approvals;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Approvals;
using galneTra.Platform.ViewModels.Shared.Definitions;
using galneTra.Academics.ViewModels.Students.Forms;
using galneTra.Academics.ViewModels.Studies.Activities;

namespace galneTra.Academics.ViewModels.Students
{
    [Approval]
    public record StudentModel : StudentCreateForm,
        IApproval,
        IHaveEntityModel, IHaveAcademicDetails
    {
        /// <summary>
        /// Computed from Account on each read and has no setter; the null-conditional gives null
        /// rather than throwing when Account is null.
        /// </summary>
        public string FullName
        {
            get => Account?.FullName;
        }
        public Id? AccountBookId
        {
            get => _AccountBookId;
            set
            {
                _AccountBookId = value;
            }
        }
        private Id? _AccountBookId;

        public Id? ApprovalId
        {
            get => _ApprovalId;
            set
            {
                _ApprovalId = value;
            }
        }
        private Id? _ApprovalId;

        public ApprovalModel Approval
        {
            get => _Approval;
            set
            {
                _Approval = value;
            }
        }
        private ApprovalModel _Approval;

        public AcademicDetails Academics
        {
            get => _Academics;
            set
            {
                _Academics = value;
            }
        }
        /// <summary>
        /// Starts as an empty AcademicDetails so that SearchModel can read Academics.Groups on a
        /// new model; if this is set to null, reading SearchModel throws.
        /// </summary>
        private AcademicDetails _Academics = new AcademicDetails();

        /// <summary>
        /// The default value is passed to Get, so reading this on a new model goes through that
        /// default rather than starting with no value.
        /// </summary>
        public AccountModel Account
        {
            get => Get(defaultValue: new AccountModel());
            set => Set(value);
        }

        /// <summary>
        /// A new SearchModel is built on every access. SubTitle joins Groups and CurrentTrack with
        /// a space, so "A1" and "Science" give "A1 Science", and two nulls give " " because
        /// concatenation treats null as empty. IconId is null when Account or its Biometric is
        /// null.
        /// </summary>
        public SearchModel SearchModel => new SearchModel
        {
            Id = Id,
            Entity = new EntityKind("Student"),
            Title = Account?.FullName,
            SubTitle = this.Academics.Groups + " " + this.Academics.CurrentTrack,
            Description = this.Academics.Groups,
            IconId = Account?.Biometric?.FaceId
        };
    }
}
