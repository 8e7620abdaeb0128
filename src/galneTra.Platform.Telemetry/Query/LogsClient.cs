/*
 * Reads page-view telemetry from Azure Monitor Logs and uses it to create accounts or fill in
 * their missing details. LatestAccounts runs a Kusto query through ExecuteQueryAsync, which copies
 * the SDK result into LogsQueryResponse tables, and GetValue turns each cell into a typed
 * AccountUsage field. SaveAccount takes the last 30 days of those rows, loads or creates the
 * account for each email, fills empty culture, address and nationality through FindCountry, then
 * adds or updates it. The settings and the query client are built lazily from the factory on first
 * use.
 */
using Azure.Identity;
using Azure.Monitor.Query;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Extensions;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;

namespace galneTra.Platform.Telemetry.Query;

public class LogsClient : Platform.Standard.Constructs.API.BaseAPI
{
    private readonly Lazy<AzureMonitorSetting> _azureMonitorSetting;
    /// <summary>
    /// Built on first query from the Azure AD tenant, client id and client secret, then reused for
    /// every later query.
    /// </summary>
    private readonly Lazy<LogsQueryClient> _queryClient;

    public LogsClient(Platform.Standard.Constructs.Types.Factory factory) : base(factory)
    {
        _azureMonitorSetting = new Lazy<AzureMonitorSetting>(() => _factory.New<AzureMonitorSetting>());

        _queryClient = new Lazy<LogsQueryClient>(() =>
        {
            var settings = _factory.New<Platform.Standard.Models.Settings.AzureAdSetting>();
            var credential = new ClientSecretCredential(
                settings.TenantId,
                settings.ClientId,
                settings.ClientSecret);

            return new LogsQueryClient(credential);
        });
    }

    public async Task<IReadOnlyList<AccountUsage>> LatestAccounts(
        DateTimeOffset sinceDateTime,
        CancellationToken cancellationToken)
    {
        // Groups page views by email, place, machine, version, culture and UWP flag, so two views
        // at 10:00 and 11:00 with the same values give one row with FirstSeen 10:00, LastSeen
        // 11:00 and PageViewCount 2. Rows lacking a machine or email are dropped after grouping,
        // and the newest LastSeen comes first.
        var query = @"pageViews
| extend Email = tostring(customDimensions['Email'])
| extend Culture = tostring(customDimensions['R'])
| extend IsUwp = tobool(customDimensions['IsUwp'])
| extend MachineName = cloud_RoleInstance
| summarize 
    FirstSeen = min(timestamp),
    LastSeen = max(timestamp),
    PageViewCount = count()
    by Email,
       Country = client_CountryOrRegion,
       City = client_City,
       MachineName,
       AppVersion = application_Version,
       Culture,
       IsUwp
| where isnotempty(MachineName) and isnotempty(Email)
| order by LastSeen desc";

        var response = await ExecuteQueryAsync(query, sinceDateTime, cancellationToken);
        var results = new List<AccountUsage>();

        // Only the first table is read; a null or table-less response yields an empty list.
        if (response?.Tables != null && response.Tables.Count > 0)
        {
            var table = response.Tables[0];
            results.AddRange(table.Rows.Select(row => new AccountUsage
            {
                Email = GetValue<string>(row, table.Columns, "Email"),
                Country = GetValue<string>(row, table.Columns, "Country"),
                City = GetValue<string>(row, table.Columns, "City"),
                MachineName = GetValue<string>(row, table.Columns, "MachineName"),
                AppVersion = GetValue<string>(row, table.Columns, "AppVersion"),
                Culture = GetValue<string>(row, table.Columns, "Culture"),
                FirstSeen = GetValue<DateTime?>(row, table.Columns, "FirstSeen"),
                LastSeen = GetValue<DateTime?>(row, table.Columns, "LastSeen"),
                PageViewCount = GetValue<long?>(row, table.Columns, "PageViewCount") ?? 0,
                IsUwp = GetValue<bool?>(row, table.Columns, "IsUwp") ?? false
            }));
        }

        return results;
    }

    /// <summary>
    /// Looks a column up by exact, case-sensitive name; a missing column, an index past the row end
    /// or a null cell gives default(T). JSON elements are deserialized unless they hold JSON null;
    /// other values go through ParsePrimitive, whose error callback breaks into an attached
    /// debugger and writes the value, its type and the column to the console.
    /// </summary>
    private static T? GetValue<T>(
        IReadOnlyList<object> row,
        IReadOnlyList<LogsQueryColumn> columns,
        string columnName)
    {
        var index = Array.FindIndex(columns.ToArray(), c => c.Name == columnName);
        if (index < 0 || index >= row.Count || row[index] == null)
            return default;

        var value = row[index];
        if (value is System.Text.Json.JsonElement jsonElement)
        {
            var kind = jsonElement.ValueKind;
            if (kind == System.Text.Json.JsonValueKind.Null)
                return default;

            return System.Text.Json.JsonSerializer.Deserialize<T>(jsonElement);
        }

        return typeof(T).ParsePrimitive<T>(value, onError: ex =>
        {
            if (System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
            Console.WriteLine(
                $"Failed to parse value '{value}' (actual type: {value.GetType().FullName ?? "null"}) to type {typeof(T)} (column: {columnName})");
            Console.WriteLine($"Error: {ex.Message}");
        });
    }

    private async Task<LogsQueryResponse> ExecuteQueryAsync(
        string kustoQuery,
        DateTimeOffset sinceDateTime,
        CancellationToken cancellationToken)
    {
        try
        {
            // The query window runs from sinceDateTime up to the current UTC time.
            var resourceId = new Azure.Core.ResourceIdentifier(_azureMonitorSetting.Value.ResourceId);

            var response = await _queryClient.Value.QueryResourceAsync(
                resourceId,
                kustoQuery,
                new QueryTimeRange(sinceDateTime, DateTimeOffset.UtcNow),
                cancellationToken: cancellationToken);

            // Only a Failure status throws; a partial failure still returns whatever tables came
            // back.
            if (response.Value.Status == Azure.Monitor.Query.Models.LogsQueryResultStatus.Failure)
                throw new InvalidOperationException($"Logs query failed: {response.Value.Error?.Message}");

            var queryResponse = new LogsQueryResponse
            {
                Tables = new List<LogsQueryTable>()
            };

            // Each SDK table is copied: column types become strings and each row becomes a list of
            // cell objects in column order.
            foreach (var logsTable in response.Value.AllTables)
            {
                var table = new LogsQueryTable
                {
                    Name = logsTable.Name,
                    Columns = logsTable.Columns.Select(c => new LogsQueryColumn
                    {
                        Name = c.Name,
                        Type = c.Type.ToString()
                    }).ToList(),
                    Rows = logsTable.Rows.Select(row => new List<object>(row)).ToList()
                };
                queryResponse.Tables.Add(table);
            }

            return queryResponse;
        }
        catch (Exception ex)
        {
            // Logged and rethrown unchanged, so callers still see the original exception.
            _logger.Error(ex, "Error executing logs query");
            throw;
        }
    }

    public async Task SaveAccount(CancellationToken token)
    {
        try
        {
            // The DateTime is converted to a DateTimeOffset for the 30-day window.
            var latestAccounts = await LatestAccounts(DateTime.UtcNow.AddDays(-30), token);

            // One email can appear in several rows, one per machine, version, place or culture,
            // and each row passes through the loop on its own.
            var newAccounts = latestAccounts.Where(e => e.Email.NotEmpty() && e.Country.NotEmpty()).ToList();
          
            foreach (var usage in newAccounts)
            {
                // A fresh scope per row gives each account its own service instance, disposed at
                // the end of the iteration.
                using var scope = _factory.CreateScope();
                var accountService = scope.ServiceProvider.GetRequiredService<Security.Standard.IAccountService>();

                var account = await accountService.GetByEmail(usage.Email, token);
                // With no stored account for the email, a new one uses the email as its user name.
                account ??= new Platform.Models.Security.Identity.Account { Email = usage.Email, UserName = usage.Email };

                // When the row carries a culture, an empty culture preference is filled from the
                // country matched for the row.
                if (usage.Culture != null)
                {
                    account.Preference ??= new Platform.Models.Security.Identity.Preference();
                    account.Preference.Culture ??= new Platform.Standard.Models.Shared.CulturePreference(FindCountry(usage.Country));
                }

                // Existing city and country are kept; only empty ones are filled.
                if (usage.Country != null || usage.City != null)
                {
                    account.Address ??= new Address();
                    account.Address.City ??= usage.City;
                    if (account.Address.Country == default)
                        account.Address.Country = FindCountry(usage.Country);
                }

                if (account.Nationality == default)
                    account.Nationality = FindCountry(usage.Country);

                // An Id of 0 marks an account not yet stored. For a stored one the update callback
                // repeats the fills on the service's entity, but it does not create a missing
                // Preference or Address, so those values stay unset there.
                if (account.Id == 0)
                {
                    await accountService.AddAsync(account, token);
                }
                else
                {
                    await accountService.Update(account.Id, entity =>
                    {
                        if (usage.Culture != null && entity.Preference != null)
                        {
                            entity.Preference.Culture ??= new Platform.Standard.Models.Shared.CulturePreference(FindCountry(usage.Country));
                        }
                        if ((usage.Country != null || usage.City != null) && entity.Address != null)
                        {
                            entity.Address.City ??= usage.City;
                            if (entity.Address.Country == default) entity.Address.Country = FindCountry(usage.Country);
                        }
                        if (entity.Nationality == default) entity.Nationality = FindCountry(usage.Country);
                    }, token);
                }
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Error saving accounts from logs");
            throw;
        }
    }

    /// <summary>
    /// Returns the first Country value whose English or French short name, alpha-2 code, alpha-3
    /// code or enum name equals the input ignoring case, so "de" and "DE" match the same value;
    /// null, empty or unmatched input gives default(Country). Every call scans all enum values.
    /// </summary>
    private static Country FindCountry(string name)
    {
        if (string.IsNullOrEmpty(name)) return default;
        
        return Enum.GetValues(typeof(Country)).Cast<Country>()
            .FirstOrDefault(c => string.Equals(c.Culture()?.EnglishShortName, name, StringComparison.OrdinalIgnoreCase) 
                              || string.Equals(c.Culture()?.FrenchShortName, name, StringComparison.OrdinalIgnoreCase)
                              || string.Equals(c.Culture()?.Alpha2, name, StringComparison.OrdinalIgnoreCase)
                              || string.Equals(c.Culture()?.Alpha3, name, StringComparison.OrdinalIgnoreCase)
                              || string.Equals(c.ToString(), name, StringComparison.OrdinalIgnoreCase));
    }
}
