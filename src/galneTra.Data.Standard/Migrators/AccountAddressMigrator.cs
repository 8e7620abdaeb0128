/*
 * Gives every account without an address a new address whose country comes from the current UI
 * culture, gives every account without a preference a full default preference, then fills in any
 * missing sections on stored preferences. All three passes share one context from the factory.
 * Each new row is saved before its Id is copied onto the account. The change tracker is cleared
 * between passes so each pass works only on entities it has just queried.
 */
#region

    using System.Globalization;
    using galneTra.Data.Standard.Contexts;
    using galneTra.Platform.Geo.Standard.Culture;
    using galneTra.Platform.Models.Communication;
    using galneTra.Platform.Models.Security.Identity;
    using galneTra.Platform.Models.Shared;
    using galneTra.Platform.Models.Social;
    using galneTra.Platform.Standard.Constructs;
    using galneTra.Platform.Standard.Constructs.API;
    using Microsoft.EntityFrameworkCore;
    using System.Linq.Expressions;

    #endregion

namespace galneTra.Data.Standard.Migrators;

public class AccountAddressMigrator : BaseAPI, IDataMigrator
{
    /// <summary>
    /// Supplies the context that Migrate creates; the using declaration disposes it when Migrate
    /// returns.
    /// </summary>
    private readonly IFactory<DataContext> _dbFactory;

    public AccountAddressMigrator(IFactory<DataContext> dbFactory, Factory factory) : base(factory)
    {
        _dbFactory = dbFactory;
    }

    public async Task Migrate(CancellationToken token)
    {
        using var _db = _dbFactory.New();
        // Get the database context

        // Fetch users from the database
        var (country, currency) = CultureInfo.CurrentUICulture.Get();

        // The list is fully loaded before the loop, so no query is still open while the loop adds
        // rows and saves.
        var users = await _db.Set<Account>().Where(e => e.AddressId == null).ToListAsync(token);

        // Loop through each user and run the function
        foreach (var user in users)
        {
            var address = new Address
            {
                Country = country
            };
            _db.Set<Address>().Add(address);
            await _db.SaveChangesAsync(token);

            user.AddressId = address.Id;
            _db.Set<Account>().Update(user);
            await _db.SaveChangesAsync(token);
        }

        // The accounts updated above are already saved, so detaching everything only drops stale
        // tracking before the next query.
        _db.ChangeTracker.Clear();

        // Now loop through accounts where PreferenceId is null
        var usersWithNullPreferenceId = await _db.Set<Account>().Where(e => e.PreferenceId == null).ToListAsync(token);

        foreach (var user in usersWithNullPreferenceId)
        {
            var userPreferences = new Preference
            {
                Culture = new CulturePreference(CultureInfo.CurrentUICulture),
                Billing = new BillingPreference(),
                EmailPreference = new EmailPreference(),
                Auth = new AuthPreference(),
                Notification = new NotificationPreference()
            };
            _db.Set<Preference>().Add(userPreferences);
            await _db.SaveChangesAsync(token);
            user.PreferenceId = userPreferences.Id;
            _db.Set<Account>().Update(user);
        }

        // Save changes to the database for Preferences
        await _db.SaveChangesAsync(token);


        // ########## MANAGE PREFERENCE NULL VALUES ##########

        // Iterate over the collection and handle null cases
        // At this point, we need to make sure preferences are fully initialised in order
        // to prevent current breadcrumb errors

        _db.ChangeTracker.Clear();

        var Preferences = _db.Set<Preference>();

        // Loads only preferences with at least one null section; for example, one missing only
        // Billing gets a new BillingPreference while its other sections stay unchanged.
        var allPreferences = await Preferences.Where(e =>
            e.Culture == null ||
            e.Billing == null || e.EmailPreference == null || e.Auth == null || e.Notification == null).ToListAsync(token);

        foreach (var preference in allPreferences)
        {
            if (preference.Culture == null)
                preference.Culture = new CulturePreference(CultureInfo.CurrentUICulture);

            if (preference.Billing == null)
                preference.Billing = new BillingPreference();

            if (preference.EmailPreference == null)
                preference.EmailPreference = new EmailPreference();

            if (preference.Auth == null)
                preference.Auth = new AuthPreference();

            if (preference.Notification == null)
                preference.Notification = new NotificationPreference();

            // Only marks the entity as modified; all repaired preferences are written together by
            // the single save at the end.
            _db.Set<Preference>().Update(preference);
        }

        await _db.SaveChangesAsync(token);
    }
}
