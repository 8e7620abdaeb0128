using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace galneTra.Data.Standard;

/// <summary>
/// Wraps one transaction on the given context. New must run before Complete or Rollback.
/// </summary>
public class OpsTransaction(DbContext context)
{
    private IDbContextTransaction? _transaction;

    public async Task<OpsTransaction> New()
    {
        _transaction = await context.Database.BeginTransactionAsync();
        return this;
    }

    public Task Complete() => _transaction!.CommitAsync();

    public Task Rollback() => _transaction!.RollbackAsync();
}
