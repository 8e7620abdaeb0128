/*
 * Wraps one explicit transaction on the given context. New begins it and returns this same
 * instance. Complete commits it and Rollback undoes it, and both then dispose it, so New must be
 * called first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace galneTra.Data.Standard;

public class OpsTransaction(DbContext context)
{
    private IDbContextTransaction? _transaction;

    public async Task<OpsTransaction> New()
    {
        _transaction = await context.Database.BeginTransactionAsync();
        return this;
    }

    public async Task Complete()
    {
        await _transaction!.CommitAsync();
        await _transaction.DisposeAsync();
    }

    public async Task Rollback()
    {
        try
        {
            await _transaction!.RollbackAsync();
        }
        finally
        {
            // Disposal runs even when the rollback throws.
            await _transaction!.DisposeAsync();
        }
    }
}
