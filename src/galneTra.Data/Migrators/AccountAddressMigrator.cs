/*
 * Gives each account without an address a new address whose country is the current UI culture's
 * code. It loads every such account while bypassing auto-includes and global query filters. For
 * each account it saves the address first, links it to the account and saves again, counting both
 * entities in _migrated.
 */
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Data.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Models.Security.Identity;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

namespace galneTra.Data.Migrators;

/// <summary>
/// Migrates an Address to the Account
/// </summary>
public class AccountAddressMigrator(Factory factory) : DataMigrator(factory)
{
    protected async override Task Migrate(CancellationToken token)
    {
        await using var db = _dbFactory.New();
        var country = CultureInfo.CurrentUICulture.Get().Code;
        var accounts = await db.Set<Account>()
            .IgnoreAutoIncludes()
            .IgnoreQueryFilters()
            .Where(e => e.AddressId == null)
            .ToListAsync(token);
        foreach (var account in accounts)
        {
            var address = new Address { Country = country };
            db.Set<Address>().Add(address);
            // This save assigns address.Id, which the account link needs, so every account costs
            // two round trips.
            await db.SaveChangesAsync(token);
            account.AddressId = address.Id;
            db.Set<Account>().Update(account);
            await db.SaveChangesAsync(token);

            _migrated.Increment(EntityKind.Address);
            _migrated.Increment(EntityKind.Account);
        }
    }
}
