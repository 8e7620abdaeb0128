/*
 * Registers every data migrator as a scoped IDataMigrator, so resolving IEnumerable<IDataMigrator>
 * yields all of them in the order listed.
 */
using galneTra.Data.Standard;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Data.Migrators;

public static class Extensions
{
    public static IServiceCollection AddMigrators(this IServiceCollection services)
    {
        // A new migrator is picked up only if it is added to this chain, and each one gets a new
        // instance per scope.
        return services
              .AddScoped<IDataMigrator, ScheduleRecurrenceDaysToRRuleMigrator>()
              .AddScoped<IDataMigrator, StaffBankAccountCreatorMigrator>()
              .AddScoped<IDataMigrator, PaymentSchoolIdMigrator>()
              .AddScoped<IDataMigrator, ApprovalsMigrator>()
              .AddScoped<IDataMigrator, JobPositionMigrator>()
              .AddScoped<IDataMigrator, AccountAddressMigrator>()
              .AddScoped<IDataMigrator, EducationSystemMigrator>()
              .AddScoped<IDataMigrator, DecimalAmountMigrator>()
              .AddScoped<IDataMigrator, InvoiceToGroupInvoiceMigrator>()
            ;
    }

}
