/*
 * Rewrites DateTimeOffset columns that still hold raw .NET tick counts as text into ISO 8601
 * strings with a +00:00 offset, across every mapped table. Migrate opens one context, walks the
 * model's entity types, picks DateTimeOffset properties typed TEXT or named with an "On" suffix,
 * and runs one UPDATE per column. Each column's row count is added to a running total and to the
 * shared _migrated counter.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

using galneTra.Data.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.App.Modules.Migrators;

/// <summary>
/// Scans the entire EF Core model for SQLite DateTimeOffset columns configured as TEXT
/// (or whose column names end in "On") and converts any rows containing ticks
/// (stored as TEXT, like "638000000000000000") to proper ISO 8601 format.
/// </summary>
public class DateTimeOffsetTicksToTextMigrator : DataMigrator
{
    public DateTimeOffsetTicksToTextMigrator(Factory factory) : base(factory) { }

    protected override async Task Migrate(CancellationToken token)
    {
        await using var db = _dbFactory.New();

        int totalRows = 0;

        // Iterate over all entity types in the current model
        foreach (var entityType in db.Model.GetEntityTypes())
        {
            var tableName = entityType.GetTableName();
            // Entity types with no table name are skipped because there is no table to update.
            if (string.IsNullOrEmpty(tableName)) continue;

            // Find all DateTimeOffset properties that are stored as TEXT
            var properties = entityType.GetProperties()
                .Where(p => p.ClrType == typeof(DateTimeOffset) ||
                            p.ClrType == typeof(DateTimeOffset?))
                .Where(p => p.GetColumnType() == "TEXT" ||
                            p.GetColumnName().EndsWith("On", StringComparison.OrdinalIgnoreCase))
                .ToList();

            if (!properties.Any()) continue;

            foreach (var prop in properties)
            {
                var columnName = prop.GetColumnName();

                // The ELSE branch divides ticks by 10,000,000 to get seconds, then subtracts
                // 62,135,596,800 to move from year 1 to the Unix epoch. For example,
                // 638000000000000000 becomes 63,800,000,000 s, then 1,664,403,200 Unix seconds,
                // which strftime formats. %S keeps whole seconds only, and the offset is always
                // written as +00:00. The WHERE clause accepts only 17 to 19 characters starting
                // with a digit and containing no date or time separators. Values that are already
                // converted no longer match, so running the migration again leaves them alone.
                var sql = $@"
                    UPDATE [{tableName}]
                    SET [{columnName}] = 
                        CASE
                            -- Handle DateTimeOffset.MaxValue (9999-12-31 23:59:59.9999999)
                            WHEN CAST([{columnName}] AS REAL) >= 3155378975999999999 THEN '9999-12-31T23:59:59+00:00'
                            -- Handle DateTimeOffset.MinValue (0001-01-01 00:00:00)
                            WHEN CAST([{columnName}] AS REAL) <= 0 THEN '0001-01-01T00:00:00+00:00'
                            -- Normal conversion for dates between 0001 and 9999
                            ELSE COALESCE(
                                printf('%s+00:00',
                                    strftime('%Y-%m-%dT%H:%M:%S',
                                        CAST([{columnName}] AS REAL) / 10000000.0 - 62135596800.0,
                                        'unixepoch'
                                    )
                                ),
                                '0001-01-01T00:00:00+00:00'
                            )
                        END
                    WHERE [{columnName}] GLOB '[0-9]*'
                      AND length([{columnName}]) BETWEEN 17 AND 19
                      AND [{columnName}] IS NOT NULL
                      AND [{columnName}] NOT LIKE '%-%'
                      AND [{columnName}] NOT LIKE '%T%'
                      AND [{columnName}] NOT LIKE '%:%'
                      AND [{columnName}] NOT LIKE '%+%'
                      AND [{columnName}] NOT LIKE '%Z%';";

                // A failure on one column is logged and the loop moves on, so the other columns
                // are still converted. A failed column adds nothing to the totals.
                try
                {
                    var rows = await db.Database.ExecuteSqlRawAsync(sql, token);

                    totalRows += rows;
                    // The counter key combines table and column, so each column's conversions are
                    // counted separately.
                    _migrated.Increment($"DateTimeOffset_{tableName}_{columnName}", rows);

                    _logger.LogInformation(
                        "Converted {Count} rows in [{Table}].[{Column}]",
                        rows, tableName, columnName);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Failed to migrate DateTimeOffset for entity {Entity} property {Property}",
                        entityType.Name, prop.Name);
                }
            }
        }

        // The total only includes rows from UPDATE statements that succeeded.
        _logger.LogInformation("DateTimeOffset migration completed. Total rows updated: {Total}", totalRows);
    }
}
