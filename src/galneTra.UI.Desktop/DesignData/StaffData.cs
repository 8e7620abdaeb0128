/*
 * Design-time staff data for previews. It holds settable lists of payment forms, invoices,
 * paychecks and salaries, plus two computed lists that build sample entries with fake names drawn
 * from a Bogus Faker.
 */
using System.ComponentModel;
using Bogus;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;
using Faker = Bogus.Faker;

namespace galneTra.UI.Desktop.DesignData;

[Localizable(false)]
internal class StaffData
{
    private readonly Faker _faker;

    public List<PaymentCreateForm> Transactions { get; set; }

    public List<InvoiceModel> Invoices { get; set; }

    /// <summary>
    /// Rebuilt on every read as nine search entries. The first is titled with the faker person's
    /// full name and the rest with first names, while the subtitles repeat a cycle of three
    /// strings.
    /// </summary>
    public List<SearchModel> Accounts =>
        [
            new() { Title = _faker.Person.FullName, SubTitle = "2MTGC" },
            new() { Title = _faker.Person.FirstName, SubTitle = "MTGC" },
            new() { Title = _faker.Person.FirstName, SubTitle = "1 ere Année" },
            new() { Title = _faker.Person.FirstName, SubTitle = "2MTGC" },
            new() { Title = _faker.Person.FirstName, SubTitle = "MTGC" },
            new() { Title = _faker.Person.FirstName, SubTitle = "1 ere Année" },
            new() { Title = _faker.Person.FirstName, SubTitle = "2MTGC" },
            new() { Title = _faker.Person.FirstName, SubTitle = "MTGC" },
            new() { Title = _faker.Person.FirstName, SubTitle = "1 ere Année" }
        ];

    /// <summary>
    /// Rebuilt on every read as three log entries, each recording that a student entity was created
    /// and titled with the faker person's full name.
    /// </summary>
    public List<HierarchicalModel> Logs =>
        [ new() { Entity = EntityKind.Of<StudentModel>(), Action = EntityAction.Created, Title = _faker.Person.FullName },
          new() { Entity = EntityKind.Of<StudentModel>(), Action = EntityAction.Created, Title = _faker.Person.FullName },
          new() { Entity = EntityKind.Of<StudentModel>(), Action = EntityAction.Created, Title = _faker.Person.FullName }
        ];

    public List<PaycheckModel> Paychecks { get; set; }

    public List<SalaryModel> Salaries { get; set; }
}
