using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// Filter text is raw SQL handed to the relational provider. DeletedOn is unquoted and must match
/// the stored column name exactly, and the provider must support filtered indexes.
/// </summary>
public static class SqlExtensions
{
    /// <summary>
    /// Configures an SQL index to exclude rows where the <c>DeletedOn</c> column is not <see langword="null"/>.
    /// </summary>
    /// <remarks>This method applies a filter to the index, ensuring that only rows with a <see langword="null"/>
    /// value in the <c>DeletedOn</c> column are included in the index. This is particularly useful for implementing
    /// soft-delete patterns in tables.</remarks>
    /// <typeparam name="TEntity">The type of the entity associated with the index being configured.</typeparam>
    /// <param name="indexBuilder">The <see cref="IndexBuilder{TEntity}"/> instance to configure.</param>
    /// <returns>The <paramref name="indexBuilder"/> instance with the filter applied.</returns>
    public static IndexBuilder<TEntity> WhenNotDeleted<TEntity>(this IndexBuilder<TEntity> indexBuilder)
    {
        // HasFilter replaces any filter already set on this index, so chaining another HasFilter
        // after this discards the soft-delete condition.
        return indexBuilder.HasFilter("DeletedOn IS NULL");
    }

    /// <summary>
    /// Configures an index to include only rows where the "DeletedOn" column is <c>NULL</c>.
    /// </summary>
    /// <remarks>This method applies a filter to exclude rows marked as deleted, based on the "DeletedOn" column.
    /// It is useful for scenarios where logical deletion is implemented, and only non-deleted rows should be considered
    /// in the index.</remarks>
    /// <param name="indexBuilder">The <see cref="IndexBuilder"/> instance to configure.</param>
    /// <returns>The <see cref="IndexBuilder"/> instance with the filter applied.</returns>
    public static IndexBuilder WhenNotDeleted(this IndexBuilder indexBuilder)
    {
        return indexBuilder.HasFilter("DeletedOn IS NULL");
    }

    /// <summary>
    /// Configures an index to include only rows where the specified column is not <c>NULL</c> and the <c>DeletedOn</c>
    /// column is <c>NULL</c>.
    /// </summary>
    /// <remarks>This method applies a filter to the index, ensuring that it excludes rows where the specified
    /// column is <c>NULL</c> or where the <c>DeletedOn</c> column is not <c>NULL</c>. This is particularly useful for
    /// soft-delete scenarios where rows are logically deleted but not physically removed.</remarks>
    /// <param name="indexBuilder">The <see cref="IndexBuilder"/> instance to configure.</param>
    /// <param name="columnName">The name of the column to include in the filter.</param>
    /// <returns>The <see cref="IndexBuilder"/> instance with the specified filter applied.</returns>
    public static IndexBuilder WhenNotDeleted(this IndexBuilder indexBuilder, string columnName)
    {
        // columnName is inserted verbatim as SQL and must be a plain column identifier. For
        // example, "Email" gives "Email IS NOT NULL AND DeletedOn IS NULL".
        return indexBuilder.HasFilter($"{columnName} IS NOT NULL AND DeletedOn IS NULL");
    }
}
