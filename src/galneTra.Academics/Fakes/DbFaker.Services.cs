/*
 * The services and fields of DbFaker, taken from DbFaker.cs (an older version of the generator, left out
 * of the build): the current members are in DbFaker.Create, DbFaker.DeleteData and DbFaker.RandomActivities.
 */
using AutoMapper;
using galneTra.Academics.Finance.Fakes;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.Studies.Fakes;
using galneTra.Data.Standard;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Telemetry;
using galneTra.Communication.Standard;
using galneTra.Platform.Definition;
using galneTra.Security.Authorization.Authz;
using Microsoft.Extensions.Logging;

namespace galneTra.Academics.Fakes;

public partial class DbFaker(
	ILogger<DbFaker> logger,
	EconomatFaker economatFaker,
	StudyFaker studyFaker,
	INotificationService notifications,
	AuthzService authz,
	IFilesService files,
	IMapper mapper,
	IAccountBookService accountBooks,
	Repository<School> repository,
	Factory factory)
	: galneTra.Platform.Models.Shared.Definition.Fake(factory),
		IDbFaker
{
	/// <summary>
	/// Creates the account books of students, staff and campaigns, each parented to the
	/// organization's opening book.
	/// </summary>
	private readonly IAccountBookService _accountBooks = accountBooks;
	/// <summary>
	/// Sets book and entity authorizations while seeding, and its Reset for the organization is the
	/// last step of the scoped delete.
	/// </summary>
	private readonly AuthzService _authz = authz;
	private readonly EconomatFaker _economatFaker = economatFaker;
	private readonly IFilesService _files = files;
	private readonly ILogger<DbFaker> _logger = logger;
	/// <summary>
	/// Turns the study faker's activities into ActivityModel and back into Activity before they are
	/// upserted.
	/// </summary>
	private readonly IMapper _mapper = mapper;
	private readonly INotificationService _notifications = notifications;
	/// <summary>
	/// Though typed for School, its Of&lt;T&gt; reaches every other entity set that is queried,
	/// updated or deleted here.
	/// </summary>
	private readonly Repository<School> _repository = repository;
	/// <summary>
	/// Supplies the random activities and schedules.
	/// </summary>
	private readonly StudyFaker _studyFaker = studyFaker;
}
