/*
 * Sets up PDF export support in dependency injection. AddExports loads the Roboto font files
 * embedded in this assembly into QuestPDF's process-wide FontManager and registers the document
 * builders as transient. It then registers every type returned by
 * TypesRegistry.GetTypes("Reports") as a scoped IReport, so resolving IEnumerable<IReport> yields
 * one instance of each per scope. AddExportSettings registers a scoped factory that builds
 * ExportSettings from the signed-in account's stored name and email. It yields null when the
 * request is anonymous or no matching account record exists.
 */
namespace galneTra.Academics.Reporting;

using galneTra.Academics.Reporting.Reports.Bulletins;
using galneTra.Academics.Reporting.Reports.Bulletins.Models;
using galneTra.Academics.Reporting.Reports.Certificates;
using galneTra.Academics.Reporting.Reports.Certificates.CertificateOfAllFeesPaid;
using galneTra.Academics.Reporting.Reports.Certificates.CertificateOfAttendance;
using galneTra.Academics.Reporting.Reports.Certificates.CertificateOfCompletion;
using galneTra.Academics.Reporting.Reports.Certificates.CertificateOfDeregistration;
using galneTra.Academics.Reporting.Reports.Finance.StudentAccountStatement;
using galneTra.Academics.Reporting.Reports.Finance.StudentsInArrear;
using galneTra.Academics.Reporting.Reports.Finance.Timetable;
using galneTra.Academics.Reporting.Reports.Finance.TuitionReminder;
using galneTra.Academics.Reporting.Reports.IdentityCards;
using galneTra.Academics.Reporting.Reports.IdentityCards.Models;
using galneTra.Academics.Reporting.Reports.Invoices;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using Microsoft.Extensions.DependencyInjection;
using QuestPDF.Drawing;

public static class Extensions
{
    public static IServiceCollection AddExports(this IServiceCollection services)
    {
        // Each name becomes a manifest resource name of the form "<assembly
        // name>.Fonts.<font>.ttf". For an assembly named A, "Roboto-Bold" is looked up as
        // "A.Fonts.Roboto-Bold.ttf".
        var fonts = new[]
        {
            "Roboto-Black",
            "Roboto-BlackItalic",
            "Roboto-Bold",
            "Roboto-BoldItalic",
            "Roboto-Italic",
            "Roboto-Light",
            "Roboto-LightItalic",
            "Roboto-Medium",
            "Roboto-MediumItalic",
            "Roboto-Regular",
            "Roboto-Thin",
            "Roboto-ThinItalic",
        };
        foreach (var font in fonts)
        {
            var assembly = typeof(Extensions).Assembly;
            string fileName = $"{assembly.GetName().Name}.Fonts.{font}.ttf";
            // GetManifestResourceStream returns null when no resource has that name, so a missing
            // font file is skipped rather than failing startup.
            var stream = assembly.GetManifestResourceStream(fileName);
            if (stream != null)
            {
                // FontManager is static, so the fonts become available to every QuestPDF document
                // in the process, not just this container.
                FontManager.RegisterFont(stream);
            }
        }

        // The two IBulletinBuilder and two IIdentityCardBuilder registrations stack. Injecting
        // IEnumerable<T> gives both, while resolving a single instance gives the last one
        // registered (Classic).
        services.AddTransient<InvoiceBuilder>()
                .AddTransient<CertificateOfAllFeesPaidBuilder>()
                .AddTransient<TuitionReminderBuilder>()
                .AddTransient<CertificateOfAttendanceBuilder>()
                .AddTransient<CertificateOfCompletionBuilder>()
                .AddTransient<CertificateOfDeregistrationBuilder>()
                .AddTransient<StudentAccountStatementBuilder>()
                .AddTransient<TimetableBuilder>()
                .AddTransient<StudentsInArrearBuilder>()
                .AddTransient<IBulletinBuilder, BulletinBuilderSimple>()
                .AddTransient<IBulletinBuilder, BulletinBuilderClassic>()
                .AddTransient<IIdentityCardBuilder, IdentityCardBuilderEu>()
                .AddTransient<IIdentityCardBuilder, IdentityCardBuilderClassic>();

        var reports = TypesRegistry.GetTypes("Reports");
        foreach (var report in reports)
        {
            // Scoped lifetime means a report instance is shared within one request scope and
            // rebuilt for the next.
            services.AddScoped(typeof(IReport), report);
        }

        return services;
    }

    public static IServiceCollection AddExportSettings(this IServiceCollection services)
    {
        services.AddScoped(provider =>
        {
            var account = provider.GetService<IAccount>();
            if (!account.IsAuthenticated)
            {
                return null;
            }

            var staff = provider.GetRequiredService<IRepository<galneTra.Platform.Models.Security.Identity.Account>>();
            // The projection keeps only the four fields copied into AccountModel below, with the
            // row matched by the authenticated account's Id.
            var accounts = staff.Where(a => a.Id == account.Id).Select(a => new
            {
                a.Id,
                a.FirstName,
                a.LastName,
                a.Email
            });
            var user = accounts.FirstOrDefault();
            // An authenticated identity with no matching stored account also produces null
            // settings instead of an exception.
            if (user == null)
            {
                return null;
            }

            var accountModel = new AccountModel
            {
                Id = user.Id,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Email = user.Email,
            };

            return new ExportSettings(accountModel);
        });

        return services;
    }
}
