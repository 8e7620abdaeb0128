/*
 * Sets up, in the constructor, the mappings between account, privilege, preference and audit types
 * and their forms and view models. Account forms are normalized on the way in. Privilege models
 * get display text after the plain copy. Audit records are flattened into action models, with the
 * read date taken from the clock.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Communication.NotificationPreferences;
using galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;
using galneTra.Platform.ViewModels.Communication.Notifications;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Auditing;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using galneTra.Platform.ViewModels.Shared.AuthPreferences;
using galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Platform.ViewModels.Shared.EmailPreferences;
using galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.Preferences;
using galneTra.Platform.ViewModels.Shared.Preferences.Forms;

using Humanizer;

namespace galneTra.Platform.ViewModels.Security
{
    public class ModelMapper : ModelMap
    {
        public ModelMapper()
        {
            this.Map<CreateAccountForm, Account> ().ForMember(e => e.Email, e => e.MapFrom(v => v.Email.ToLower()))
                .ForMember(e => e.UserName, e => e.MapFrom(v => v.UserName.ToLower()));

            // Schools, AddressId, PreferenceId and Preference are skipped, so updating an existing
            // account from the form leaves those members as they were.
            this.Map<UpdateAccountForm, Account>
                ()
                .ForMember(e => e.Schools, e => e.Ignore())
                .ForMember(e => e.AddressId, e => e.Ignore())
                .ForMember(e => e.PreferenceId, e => e.Ignore())
                .ForMember(e => e.Preference, e => e.Ignore());

            // The reverse direction fills an update form from a stored account.
            this.CreateMap<Account, UpdateAccountForm> ();

            // Schools is not copied by this map and stays at its default on the model.
            this.CreateMap<Account, galneTra.Platform.ViewModels.Security.Accounts.AccountModel>()
                .ForMember(e => e.Schools,e => e.Ignore());

            // Display text for the privilege model is built in AfterMap, after the
            // member-by-member copy, from attributes found on the privilege's Entity.
            this.Map<Privilege, CreatePrivilegeForm,


                UpdatePrivilegeForm> ()
                .Map<Privilege, PrivilegeModel>(map => map.AfterMap((privilege,model) =>
                {
                    // Any failure is written to the console and then rethrown, so the mapping call
                    // still fails.
                    try
                    {
                        var attribute = privilege.Entity.GetAttribute<DisplayAttribute>();
                        var privilegeAttribute = privilege.Entity.GetAttribute<PrivilegeAttribute>();

                        // If the entity lacks either the Display or the Privilege attribute, the
                        // model keeps only the copied values and gets no display text.
                        if (attribute is null || privilegeAttribute is null)
                        {
                            return;
                        }

                        // Name falls back to the description when the display name is null and is
                        // pluralized, e.g. "Student" becomes "Students".
                        model.Name = (attribute.GetName() ?? attribute.GetDescription()).Pluralize();
                        model.Description = attribute.GetDescription();
                        model.NoneDisplay = string.Format(Lang.Not_allowed_to_view__add__edit_or_delete__0_,
                            model.Name?.ToLower());
                        // An explicit Write or Read text on the attribute wins; otherwise a
                        // localized sentence with the lowercased plural name, e.g. "students", is
                        // used.
                        model.WriteDisplay = privilegeAttribute.Write ??
                                             string.Format(Lang.Allowed_to_view__add__edit_or_delete__0_,
                                                 model.Name?.ToLower());
                        model.ReadDisplay = privilegeAttribute.Read ??
                                            string.Format(Lang.Allowed_to_view__0_,
                                                model.Name?.ToLower());

                      
                        // The ?? above only replaces null, so a Read or Write text that is present
                        // but empty is replaced by the default sentences here.
                        if (model.ReadDisplay.IsEmpty())
                        {
                            model.ReadDisplay = string.Format(Lang.Allowed_to_view__0_,
                                model.Name?.ToLower());
                        }
                        if (model.WriteDisplay.IsEmpty())
                        {
                            model.WriteDisplay = string.Format(Lang.Allowed_to_view__add__edit_or_delete__0_,
                                model.Name?.ToLower());
                        }

                        // When the privilege grants write, the model's read flag is cleared, so
                        // only one of the two is set.
                        if (privilege.CanWrite)
                        {
                            model.CanRead = false;
                        }

                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        throw;
                    }
                }));
           
            
            this.Map<Preference, PreferenceModel, CreatePreferenceForm,UpdatePreferenceForm> ();
            
            this.Map<CulturePreference, CulturePreferenceModel,CreateCulturePreferenceForm,UpdateCulturePreferenceForm>();
            this.Map<AuthPreference, AuthPreferenceModel,CreateAuthPreferenceForm,UpdateAuthPreferenceForm>();
            this.Map<EmailPreference, EmailPreferenceModel,CreateEmailPreferenceForm,UpdateEmailPreferenceForm>();
            this.Map<NotificationPreference, NotificationPreferenceModel,CreateNotificationPreferenceForm,UpdateNotificationPreferenceForm>();


            // ReadOn is the current date when the mapping runs, not a value from the audit record;
            // the edit and create times come from the nested Operation.
            this.CreateMap<AuditTrail, ActionModel>().ForMember(e => e.ReadOn, e => e.MapFrom(v => DateTime.Today))
                .ForMember(e => e.EditedOn, e => e.MapFrom(v => v.Operation.EditedOn))
                .ForMember(e => e.CreatedOn, e => e.MapFrom(v => v.Operation.CreatedOn));

            // Value and Initial are turned into strings with ToString for display.
            this.CreateMap<DbObject, DbObjectModel>().ForMember(e => e.Value, e => e.MapFrom(v => v.Value.ToString()))
                .ForMember(e => e.Initial, e => e.MapFrom(v => v.Initial.ToString()));
        }
    }
}
