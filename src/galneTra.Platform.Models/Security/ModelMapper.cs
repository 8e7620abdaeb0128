/*
 * Configures object mappings between security entities, their view models and their create and
 * update forms, all registered once in the constructor. Account forms are mapped onto the Account
 * entity: the create path lowercases the email and user name, and the update path leaves several
 * linked ids and the preference untouched. Id values convert to and from Account and AccountModel.
 * A search filter becomes a membership create form, and culture preferences are normalised after
 * mapping.
 */
using AutoMapper;

using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Communication.NotificationPreferences;
using galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;
using galneTra.Platform.ViewModels.Communication.Notifications;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Auditing;
using galneTra.Platform.ViewModels.Security.Memberships;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Shared.AuthPreferences;
using galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Platform.ViewModels.Shared.EmailPreferences;
using galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.Preferences;
using galneTra.Platform.ViewModels.Shared.Preferences.Forms;


namespace galneTra.Platform.Models.Security;

/// <summary>
/// Contains the security mappings.<br/>
/// Includes base, create and update mappings.
/// </summary>
public class ModelMapper : ModelMap
{
    /// <summary>
    /// The base constructor runs first, then each registration below.
    /// </summary>
    public ModelMapper() : base()
    {
        /* Create */
        
        Map<AccountCreateForm, Account>()
		.ForMember(e => e.Email, v => v.MapFrom(e => e.Email.ToLower()))
		.ForMember(e => e.UserName, v => v.MapFrom(e => e.UserName.ToLower()));

        /* Update */
        
        Map<AccountUpdateForm, Account>()
			.ForMember(e => e.AddressId, e => e.Ignore())
			.ForMember(e => e.PreferenceId, e => e.Ignore())
			.ForMember(e => e.BiometricId, e => e.Ignore())
			.ForMember(e => e.SecurityPinId, e => e.Ignore())
			.ForMember(e => e.Preference, e => e.Ignore());
		
		// This direction has no ignored members, unlike the update-form-to-entity map above, so
		// every member is matched by name.
		CreateMap<Account, AccountUpdateForm>();

        /* Base */
        
        CreateMap<Account, AccountModel>()
			.ForMember(e => e.Organization, e => e.Ignore());
			
    	/* Special */
    	
    	Map<Id, Account>(e => e.ForMember(v => v.Id, v => v.MapFrom(s => s)));
    	
    	// Puts the whole Id value into the model's Id member.
    	Map<Id, AccountModel>(e => e.ForMember(v => v.Id, v => v.MapFrom(s => s)));
    	
    	// Replaces the entity with its identifier, casting entity.Id to Id.
    	Map<Account, Id>(e => e.ConvertUsing(entity => (Id)entity.Id));
    	
    	// The cast to Model selects the Id declared on the Model base type, not any member of that
    	// name on AccountModel.
    	Map<AccountModel, Id>(e => e.ConvertUsing(entity => ((Model)entity).Id));
    	
        // Passes the entity, model, create-form and update-form types together to the base Map
        // helper; the three calls below follow the same pattern.
        Map<BiometricInfo, BiometricInfoModel, BiometricInfoCreateForm, BiometricInfoUpdateForm>();
    	
        Map<SocialLinks, SocialLinksModel, SocialLinksCreateForm, SocialLinksUpdateForm>();
    	
        Map<SecurityPin, SecurityPinModel, SecurityPinCreateForm, SecurityPinUpdateForm>();
    	
        Map<Preference, PreferenceModel, PreferenceCreateForm, PreferenceUpdateForm>();

        /* Membership */
        
		
		 Map<MembershipUpdateForm, MembershipCreateForm>(null);
		 
        // CreatedBy is ignored, so the filter never supplies the form's creator.
        Map<SearchFilter, MembershipCreateForm>(e => {
			e.ForMember(v => v.CreatedBy, v => v.Ignore());
			// Replaces Accounts with a one-element set of the filter's AccountId; a null AccountId
			// puts default(Id) in the set rather than leaving it empty.
			e.AfterMap((entity, model) => { model.Accounts = new HashSet<Id> { entity.AccountId.GetValueOrDefault() }; });
		});

        /* CulturePreference */
        
        MapUpdate<CulturePreference, CulturePreferenceModel, CulturePreferenceUpdateForm>();
        
        // AfterMap runs once the form's members are copied, so the normalisation below sees the
        // mapped values.
        Map<CulturePreferenceCreateForm, CulturePreference>()
			.AfterMap((_, entity) => {
				// Name takes priority over Country; if Name is empty and Country is the default,
				// the entity is left exactly as mapped.
				if (entity.Name.NotEmpty()) {
					// Builds a culture from the name and copies back its Name, Country and
					// Currency, so the three fields agree.
					var culture = new CulturePreference(entity.Name);
					entity.Name = culture.Name;
					entity.Country = culture.Country;
					entity.Currency = culture.Currency;
				} else if (entity.Country != galneTra.Platform.Standard.Culture.Country.Default) {
					// Derives the culture from Country instead, filling the empty Name and
					// matching Currency.
					var culture = new CulturePreference(entity.Country);
					entity.Name = culture.Name;
					entity.Country = culture.Country;
					entity.Currency = culture.Currency;
				}
			});

        /* AuthPreference */

        Map<AuthPreference, AuthPreferenceModel, AuthPreferenceCreateForm, AuthPreferenceUpdateForm>();

        /* EmailPreference */
        
        Map<EmailPreference, EmailPreferenceModel, EmailPreferenceCreateForm, EmailPreferenceUpdateForm>();

        /* NotificationPreference */
        
        Map<NotificationPreference, NotificationPreferenceModel, NotificationPreferenceCreateForm, NotificationPreferenceUpdateForm>();

        /* DbObject */
        
        CreateMap<DbObject, DbObjectModel>()
			.ForMember(e => e.Value, e => e.MapFrom(v => v.Value.ToString()))
			.ForMember(e => e.Initial, e => e.MapFrom(v => v.Initial.ToString()));
			
		/* Audit */

		CreateMap<AuditTrail, ActionModel>()
			.ForMember(e => e.ReadOn, e => e.MapFrom(v => DateTime.Today))
			.ForMember(e => e.EditedOn, e => e.MapFrom(v => v.Operation.EditedOn))
			.ForMember(e => e.CreatedOn, e => e.MapFrom(v => v.Operation.CreatedOn));
    }
}
