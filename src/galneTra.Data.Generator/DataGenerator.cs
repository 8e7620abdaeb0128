/*
 * Gathers the fakers and platform services that the generator relies on and gives the factory to
 * its BaseAPI base for the School entity. All dependencies are stored in readonly fields, so each
 * is set once during construction and never swapped afterwards.
 */
using galneTra.Communication.Standard;
using galneTra.Data.Generator.Fakes;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Definition;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Security.Authorization;
using galneTra.Academics.Finance;
using Bogus;

namespace galneTra.Data.Generator;

public partial class DataGenerator : BaseAPI<School, DataGenerator>, IDataGenerator
{
    private readonly AccountFaker _accountFaker;
    private readonly EconomatFaker _economatFaker;
    private readonly Faker _faker;
    private readonly IFilesService _files;
    private readonly StudyFaker _studyFaker;

    private readonly INotificationService _notifications;
    private readonly FinanceService _finances;
    private readonly AuthzService _authz;

    /// <summary>
    /// Every dependency is injected. The factory goes straight to the base constructor, and the
    /// rest are copied into fields without any checks, so a null argument is stored as it is.
    /// </summary>
    public DataGenerator(AccountFaker accountFaker,
                         EconomatFaker economatFaker,
                         StudyFaker studyFaker,
                         INotificationService notifications,
                         FinanceService finances,
                         AuthzService authz,
                         IFilesService files,
                         Faker faker,
                         Factory factory) : base(factory)
    {
        _accountFaker = accountFaker;
        _economatFaker = economatFaker;
        _studyFaker = studyFaker;
        _notifications = notifications;
        _finances = finances;
        _authz = authz;
        _files = files;
        _faker = faker;
    }
}
