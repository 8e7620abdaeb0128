/*
 * IIdGenerator over the database's sequence table (sqlite_sequence on SQLite): reserves the next id
 * of the entity's table by raising its row, which starts from the table's highest id when absent.
 */
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Dashboards;

public class IdGenerator(Factory factory) : IIdGenerator
{
    public Task<long> Next<TEntity>(CancellationToken token) where TEntity : class, IRootEntity => Next(typeof(TEntity), token);

    public Task<long> Next(IRootEntity rootEntity, CancellationToken token) => Next(rootEntity.GetType(), token);

    public async Task<long> Next(Type entity, CancellationToken token)
    {
        var db = factory.New<DbContext>();
        var table = db.Model.FindEntityType(entity)?.GetTableName() ?? entity.Name;
        var sequence = await db.Set<Sequence>().SingleOrDefaultAsync(e => e.Name == table, token);
        if (sequence == null)
        {
            var max = await db.Set<IHaveId>(entity).OrderByDescending(e => e.Id).Select(e => (long?)e.Id).FirstOrDefaultAsync(token);
            sequence = new Sequence { Name = table, Seq = max ?? 0 };
            db.Add(sequence);
        }

        // Seq is a concurrency token: when another caller took the same value first, read it again.
        while (true)
        {
            sequence.Seq++;
            try
            {
                await db.SaveChangesAsync(token);
                return sequence.Seq;
            }
            catch (DbUpdateConcurrencyException)
            {
                await db.Entry(sequence).ReloadAsync(token);
            }
        }
    }

    public string GenerateNumber(int size = 8) => Randomizer.Generate(size);
}
