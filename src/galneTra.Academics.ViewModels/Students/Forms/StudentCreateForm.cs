/*
 * Extends the student update form with what creating a student needs: the account and school ids,
 * the new account's details, and a parent link. AccountId and SchoolId sit in private fields,
 * while Account goes through the inherited Get/Set store. Parent is left out of JSON in both
 * directions, so it has to be set in code.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;
using galneTra.Platform.Models.Security.Identity;

namespace galneTra.Academics.ViewModels.Students.Forms
{
    public record StudentCreateForm : StudentUpdateForm,
        IHaveCreateAccount
    {
        public Id AccountId
        {
            get => _AccountId;
            set
            {
                _AccountId = value;
            }
        }
        private Id _AccountId;

        public Id SchoolId
        {
            get => _SchoolId;
            set
            {
                _SchoolId = value;
            }
        }
        private Id _SchoolId;

        /// <summary>
        /// StudentModel declares its own Account of type AccountModel that hides this one, so which
        /// property runs depends on the static type of the reference.
        /// </summary>
        public AccountCreateForm Account
        {
            get => Get<AccountCreateForm>();
            set => Set(value);
        }

        /// <summary>
        /// The parent's account, looked up from ParentsId when the student is added.
        /// </summary>
        public Id? ParentsId { get; set; }

        /// <summary>
        /// Ignored by both System.Text.Json and Newtonsoft.Json, so it is never written to JSON and
        /// never filled when JSON is read.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public Account? Parent { get; set; }
    }
}
