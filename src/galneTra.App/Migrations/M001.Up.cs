using System;
using galneTra.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(Db))]
    [Migration("20250920091021_M001")]
    public partial class M001 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Join table between schedules and staff. The composite key means a staff member can
            // supervise a given schedule at most once.
            migrationBuilder.CreateTable(
                name: "Supervisors",
                columns: table => new
                {
                    SupervisingId = table.Column<long>(type: "INTEGER", nullable: false),
                    SupervisorsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // SupervisingId leads the key, so lookups by schedule can use it. Lookups by
                    // supervisor alone cannot use it.
                    table.PrimaryKey("PK_Supervisors", x => new { x.SupervisingId, x.SupervisorsId });
                    // Deleting a schedule removes its supervisor rows instead of being blocked by
                    // this foreign key.
                    table.ForeignKey(
                        name: "FK_Supervisors_Schedule_SupervisingId",
                        column: x => x.SupervisingId,
                        principalTable: "Schedule",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a staff member likewise removes every supervision row that points
                    // to them.
                    table.ForeignKey(
                        name: "FK_Supervisors_Staff_SupervisorsId",
                        column: x => x.SupervisorsId,
                        principalTable: "Staff",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Many-to-many link between responses and question sets. Each response and set pair
            // can appear only once.
            migrationBuilder.CreateTable(
                name: "QuestionSetResponse",
                columns: table => new
                {
                    ResponsesId = table.Column<long>(type: "INTEGER", nullable: false),
                    SelectedSetsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QuestionSetResponse", x => new { x.ResponsesId, x.SelectedSetsId });
                    table.ForeignKey(
                        name: "FK_QuestionSetResponse_QuestionSet_SelectedSetsId",
                        column: x => x.SelectedSetsId,
                        principalTable: "QuestionSet",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Both foreign keys cascade, so removing a response or a question set deletes
                    // only the link rows, never the other side.
                    table.ForeignKey(
                        name: "FK_QuestionSetResponse_Response_ResponsesId",
                        column: x => x.ResponsesId,
                        principalTable: "Response",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Many-to-many link between tests and questions. A question may belong to several
            // tests, but only once per test.
            migrationBuilder.CreateTable(
                name: "QcmQuestionQcmTest",
                columns: table => new
                {
                    QcmTestsId = table.Column<long>(type: "INTEGER", nullable: false),
                    QuestionsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QcmQuestionQcmTest", x => new { x.QcmTestsId, x.QuestionsId });
                    table.ForeignKey(
                        name: "FK_QcmQuestionQcmTest_QcmQuestion_QuestionsId",
                        column: x => x.QuestionsId,
                        principalTable: "QcmQuestion",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_QcmQuestionQcmTest_QcmTest_QcmTestsId",
                        column: x => x.QcmTestsId,
                        principalTable: "QcmTest",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The tables of the first schema that the three join tables above link (M005, M006, M008, M009 and M010 make their own changes).
            migrationBuilder.CreateTable(
                name: "Error",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Type = table.Column<string>(type: "TEXT", nullable: true),
                    Title = table.Column<string>(type: "TEXT", nullable: true),
                    Detail = table.Column<string>(type: "TEXT", nullable: true),
                    Instance = table.Column<string>(type: "TEXT", nullable: true),
                    Transient = table.Column<bool>(type: "INTEGER", nullable: false),
                    Status = table.Column<string>(type: "TEXT", nullable: true),
                    StackTrace = table.Column<string>(type: "TEXT", nullable: true),
                    Errors = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Error", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Roles",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    NormalizedName = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Roles", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "RoleClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RoleId = table.Column<long>(type: "INTEGER", nullable: false),
                    ClaimType = table.Column<string>(type: "TEXT", nullable: true),
                    ClaimValue = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RoleClaims", x => x.Id);
                    table.ForeignKey(
                        name: "FK_RoleClaims_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "AcademicPreference",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Enrollment_RequiresBillingPlanOnEnrollment = table.Column<bool>(type: "INTEGER", nullable: true),
                    Enrollment_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AcademicPreference", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AccountBook",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    PageNumber = table.Column<int>(type: "INTEGER", nullable: false),
                    Kind = table.Column<string>(type: "TEXT", nullable: false),
                    AcceptsPayments = table.Column<bool>(type: "INTEGER", nullable: false),
                    AcceptsInvoices = table.Column<bool>(type: "INTEGER", nullable: false),
                    AcceptsSubscriptions = table.Column<bool>(type: "INTEGER", nullable: false),
                    AllowsTransfersIn = table.Column<bool>(type: "INTEGER", nullable: false),
                    AllowsTransfersOut = table.Column<bool>(type: "INTEGER", nullable: false),
                    DisabledOn = table.Column<long>(type: "BIGINT", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    ParentId = table.Column<long>(type: "INTEGER", nullable: true),
                    DisabledBy = table.Column<long>(type: "INTEGER", nullable: true),
                    BankId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountAccountBooksId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AccountBook", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AccountBook_AccountBook_ParentId",
                        column: x => x.ParentId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "AccountClaims",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    UserId = table.Column<long>(type: "INTEGER", nullable: false),
                    ClaimType = table.Column<string>(type: "TEXT", nullable: true),
                    ClaimValue = table.Column<string>(type: "TEXT", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AccountClaims", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "AccountLogins",
                columns: table => new
                {
                    LoginProvider = table.Column<string>(type: "TEXT", nullable: false),
                    ProviderKey = table.Column<string>(type: "TEXT", nullable: false),
                    ProviderDisplayName = table.Column<string>(type: "TEXT", nullable: true),
                    UserId = table.Column<long>(type: "INTEGER", nullable: false),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AccountLogins", x => new { x.LoginProvider, x.ProviderKey });
                });

            migrationBuilder.CreateTable(
                name: "AccountRoles",
                columns: table => new
                {
                    UserId = table.Column<long>(type: "INTEGER", nullable: false),
                    RoleId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AccountRoles", x => new { x.UserId, x.RoleId });
                    table.ForeignKey(
                        name: "FK_AccountRoles_Roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "Roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Accounts",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PhotoId = table.Column<long>(type: "INTEGER", nullable: true),
                    PreferenceId = table.Column<long>(type: "INTEGER", nullable: true),
                    AddressId = table.Column<long>(type: "INTEGER", nullable: true),
                    ParentId = table.Column<long>(type: "INTEGER", nullable: true),
                    FirstName = table.Column<string>(type: "TEXT", nullable: true),
                    LastName = table.Column<string>(type: "TEXT", nullable: true),
                    Gender = table.Column<string>(type: "TEXT", nullable: false),
                    MaritalStatus = table.Column<string>(type: "TEXT", nullable: false),
                    HealthState = table.Column<string>(type: "TEXT", nullable: false),
                    Nationality = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    DateOfBirth = table.Column<long>(type: "BIGINT", nullable: true),
                    PlaceOfBirth = table.Column<string>(type: "TEXT", nullable: true),
                    PhoneNumber = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    MembershipId = table.Column<long>(type: "INTEGER", nullable: true),
                    BiometricId = table.Column<long>(type: "INTEGER", nullable: true),
                    SecurityPinId = table.Column<long>(type: "INTEGER", nullable: true),
                    FolderId = table.Column<long>(type: "INTEGER", nullable: true),
                    UserName = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    NormalizedUserName = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    Email = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    NormalizedEmail = table.Column<string>(type: "TEXT", maxLength: 256, nullable: true),
                    EmailConfirmed = table.Column<bool>(type: "INTEGER", nullable: false),
                    PasswordHash = table.Column<string>(type: "TEXT", nullable: true),
                    SecurityStamp = table.Column<string>(type: "TEXT", nullable: true),
                    ConcurrencyStamp = table.Column<string>(type: "TEXT", nullable: true),
                    PhoneNumberConfirmed = table.Column<bool>(type: "INTEGER", nullable: false),
                    TwoFactorEnabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    LockoutEnd = table.Column<long>(type: "BIGINT", nullable: true),
                    LockoutEnabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    AccessFailedCount = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Accounts", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Accounts_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Accounts_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Accounts_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Accounts_Accounts_ParentId",
                        column: x => x.ParentId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "AccountTokens",
                columns: table => new
                {
                    UserId = table.Column<long>(type: "INTEGER", nullable: false),
                    LoginProvider = table.Column<string>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AccountTokens", x => new { x.UserId, x.LoginProvider, x.Name });
                    table.ForeignKey(
                        name: "FK_AccountTokens_Accounts_UserId",
                        column: x => x.UserId,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "AuthPreference",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FacebookId = table.Column<string>(type: "TEXT", nullable: true),
                    GoogleId = table.Column<string>(type: "TEXT", nullable: true),
                    Thumbnail = table.Column<string>(type: "TEXT", nullable: true),
                    Picture = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AuthPreference", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AuthPreference_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AuthPreference_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AuthPreference_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "BackupPolicy",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Frequency = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    Retention = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    Dir = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BackupPolicy", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BackupPolicy_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackupPolicy_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackupPolicy_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "BillingPreference",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StripeCustomerId = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BillingPreference", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BillingPreference_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BillingPreference_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BillingPreference_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "ConfigItem",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Key = table.Column<string>(type: "TEXT", nullable: true),
                    Value = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ConfigItem", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ConfigItem_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ConfigItem_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ConfigItem_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "CulturePreference",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Country = table.Column<string>(type: "TEXT", nullable: false),
                    Currency = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CulturePreference", x => x.Id);
                    table.ForeignKey(
                        name: "FK_CulturePreference_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_CulturePreference_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_CulturePreference_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Dashboard",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OwnerId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Dashboard", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Dashboard_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Dashboard_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Dashboard_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Dashboard_Accounts_OwnerId",
                        column: x => x.OwnerId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "DeliveryBatch",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ProductNumber = table.Column<string>(type: "TEXT", nullable: true),
                    ProductId = table.Column<long>(type: "INTEGER", nullable: true),
                    UnitCount = table.Column<int>(type: "INTEGER", nullable: false),
                    OrderFailed = table.Column<int>(type: "INTEGER", nullable: false),
                    Failed = table.Column<int>(type: "INTEGER", nullable: false),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: true),
                    ErrorId = table.Column<long>(type: "INTEGER", nullable: true),
                    CorrelationId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DeliveryBatch", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DeliveryBatch_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryBatch_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryBatch_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryBatch_Error_ErrorId",
                        column: x => x.ErrorId,
                        principalTable: "Error",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Education",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    Track = table.Column<string>(type: "TEXT", nullable: true),
                    Diploma = table.Column<string>(type: "TEXT", nullable: true),
                    Level = table.Column<string>(type: "TEXT", nullable: false),
                    StudyLanguage = table.Column<string>(type: "TEXT", nullable: true),
                    School = table.Column<string>(type: "TEXT", nullable: true),
                    Address = table.Column<string>(type: "TEXT", nullable: true),
                    Country = table.Column<string>(type: "TEXT", nullable: true),
                    Mark = table.Column<double>(type: "REAL", nullable: false),
                    Honor = table.Column<string>(type: "TEXT", nullable: false),
                    Summary = table.Column<string>(type: "TEXT", nullable: true),
                    IsLocked = table.Column<bool>(type: "INTEGER", nullable: false),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Education", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Education_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Education_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Education_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Education_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "EmailPreference",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Newsletters = table.Column<bool>(type: "INTEGER", nullable: false),
                    SoftwareUpdates = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EmailPreference", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EmailPreference_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EmailPreference_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EmailPreference_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "EnrollmentSetting",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Requirement_PreviousLevelCompletionRequired = table.Column<bool>(type: "INTEGER", nullable: true),
                    Requirement_ParallelGroupAllowed = table.Column<bool>(type: "INTEGER", nullable: true),
                    Requirement_ParallelTrackAllowed = table.Column<bool>(type: "INTEGER", nullable: true),
                    Requirement_ParallelSectionAllowed = table.Column<bool>(type: "INTEGER", nullable: true),
                    Requirement_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    Billing_RequiresPlanOnEnrollment = table.Column<bool>(type: "INTEGER", nullable: true),
                    Billing_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EnrollmentSetting", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EnrollmentSetting_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EnrollmentSetting_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EnrollmentSetting_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "EntityAttribute",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Placeholder = table.Column<string>(type: "TEXT", nullable: true),
                    Type = table.Column<string>(type: "TEXT", nullable: false),
                    IsRequired = table.Column<bool>(type: "INTEGER", nullable: false),
                    PossibleValues = table.Column<string>(type: "TEXT", nullable: true),
                    IsEditable = table.Column<bool>(type: "INTEGER", nullable: false),
                    DisplaySection = table.Column<int>(type: "INTEGER", nullable: false),
                    DisplayOrder = table.Column<int>(type: "INTEGER", nullable: false),
                    TextValue = table.Column<string>(type: "TEXT", nullable: true),
                    DefaultTextValue = table.Column<string>(type: "TEXT", nullable: true),
                    MinCharValue = table.Column<int>(type: "INTEGER", nullable: false),
                    MaxCharValue = table.Column<int>(type: "INTEGER", nullable: false),
                    AccountAttributesId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EntityAttribute", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EntityAttribute_Accounts_AccountAttributesId",
                        column: x => x.AccountAttributesId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EntityAttribute_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EntityAttribute_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EntityAttribute_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "FeedBack",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    GeneralSatisfaction = table.Column<string>(type: "TEXT", nullable: true),
                    UsefulFeatures = table.Column<string>(type: "TEXT", nullable: true),
                    Problems = table.Column<string>(type: "TEXT", nullable: true),
                    MissingFeatures = table.Column<string>(type: "TEXT", nullable: true),
                    RatingOver5 = table.Column<int>(type: "INTEGER", nullable: false),
                    Email = table.Column<string>(type: "TEXT", nullable: true),
                    CanContact = table.Column<bool>(type: "INTEGER", nullable: false),
                    ScreenShoot = table.Column<byte[]>(type: "BLOB", nullable: true),
                    AccountId1 = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FeedBack", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FeedBack_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FeedBack_Accounts_AccountId1",
                        column: x => x.AccountId1,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FeedBack_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FeedBack_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FeedBack_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "FinancialYear",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IsCurrent = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FinancialYear", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FinancialYear_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FinancialYear_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FinancialYear_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "GradeScale",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Value = table.Column<double>(type: "REAL", nullable: true),
                    Max = table.Column<double>(type: "REAL", nullable: false),
                    Alpha = table.Column<string>(type: "TEXT", nullable: true),
                    Color = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GradeScale", x => x.Id);
                    table.ForeignKey(
                        name: "FK_GradeScale_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GradeScale_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GradeScale_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "GradingSystem",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Representation = table.Column<string>(type: "TEXT", nullable: false, defaultValue: "Numeric"),
                    AverageMethod = table.Column<string>(type: "TEXT", nullable: false, defaultValue: "Avg"),
                    Country = table.Column<string>(type: "TEXT", nullable: false),
                    Min = table.Column<double>(type: "REAL", nullable: false, defaultValue: 0.0),
                    Passing = table.Column<double>(type: "REAL", nullable: true, defaultValue: 10.0),
                    Max = table.Column<double>(type: "REAL", nullable: false, defaultValue: 20.0),
                    Precision = table.Column<double>(type: "REAL", nullable: false, defaultValue: 1.0),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GradingSystem", x => x.Id);
                    table.ForeignKey(
                        name: "FK_GradingSystem_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GradingSystem_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GradingSystem_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "JobAgent",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    MachineName = table.Column<string>(type: "TEXT", nullable: true),
                    Tags = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_JobAgent", x => x.Id);
                    table.ForeignKey(
                        name: "FK_JobAgent_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_JobAgent_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_JobAgent_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Membership",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    EntityId = table.Column<long>(type: "INTEGER", nullable: true),
                    Entity = table.Column<string>(type: "TEXT", nullable: true),
                    Action = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Membership", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Membership_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Membership_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Membership_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Money",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Currency = table.Column<string>(type: "TEXT", nullable: false),
                    Country = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<double>(type: "REAL", precision: 18, scale: 4, nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Money", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Money_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Money_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Money_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "NotificationPreference",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DoNotDisturb = table.Column<bool>(type: "INTEGER", nullable: false),
                    Silent = table.Column<bool>(type: "INTEGER", nullable: false),
                    Vibrate = table.Column<bool>(type: "INTEGER", nullable: false),
                    Flash = table.Column<bool>(type: "INTEGER", nullable: false),
                    ShouldDeliverBySms = table.Column<bool>(type: "INTEGER", nullable: false),
                    ShouldDeliverByEmail = table.Column<bool>(type: "INTEGER", nullable: false),
                    ShouldDeliverByPush = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_NotificationPreference", x => x.Id);
                    table.ForeignKey(
                        name: "FK_NotificationPreference_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_NotificationPreference_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_NotificationPreference_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "ProceedingStep",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    ListingOrder = table.Column<int>(type: "INTEGER", nullable: true),
                    ItemsOperator = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProceedingStep", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ProceedingStep_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ProceedingStep_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ProceedingStep_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "SecurityPin",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CodePinHash = table.Column<string>(type: "TEXT", nullable: true),
                    Question = table.Column<string>(type: "TEXT", nullable: true),
                    Answer = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SecurityPin", x => x.Id);
                    table.ForeignKey(
                        name: "FK_SecurityPin_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SecurityPin_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SecurityPin_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "SocialLinks",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Ip = table.Column<string>(type: "TEXT", nullable: true),
                    Logo = table.Column<string>(type: "TEXT", nullable: true),
                    WebSite = table.Column<string>(type: "TEXT", nullable: true),
                    Facebook = table.Column<string>(type: "TEXT", nullable: true),
                    Twitter = table.Column<string>(type: "TEXT", nullable: true),
                    LinkedIn = table.Column<string>(type: "TEXT", nullable: true),
                    Instagram = table.Column<string>(type: "TEXT", nullable: true),
                    Youtube = table.Column<string>(type: "TEXT", nullable: true),
                    Pinterest = table.Column<string>(type: "TEXT", nullable: true),
                    Tumblr = table.Column<string>(type: "TEXT", nullable: true),
                    Flickr = table.Column<string>(type: "TEXT", nullable: true),
                    Vimeo = table.Column<string>(type: "TEXT", nullable: true),
                    Skype = table.Column<string>(type: "TEXT", nullable: true),
                    Whatsapp = table.Column<string>(type: "TEXT", nullable: true),
                    Viber = table.Column<string>(type: "TEXT", nullable: true),
                    Telegram = table.Column<string>(type: "TEXT", nullable: true),
                    Wechat = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SocialLinks", x => x.Id);
                    table.ForeignKey(
                        name: "FK_SocialLinks_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SocialLinks_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SocialLinks_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "BackgroundJob",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PreviousBackgroundJobId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    AssemblyName = table.Column<string>(type: "TEXT", nullable: true),
                    TypeName = table.Column<string>(type: "TEXT", nullable: true),
                    MethodName = table.Column<string>(type: "TEXT", nullable: true),
                    CronExpression = table.Column<string>(type: "TEXT", nullable: true),
                    IsRecurring = table.Column<bool>(type: "INTEGER", nullable: false),
                    FirstCronJobId = table.Column<long>(type: "INTEGER", nullable: true),
                    RemoveOnceCompleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Timeout = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    Delay = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    Priority = table.Column<string>(type: "TEXT", nullable: true),
                    RetryCount = table.Column<int>(type: "INTEGER", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Tags = table.Column<string>(type: "TEXT", nullable: true),
                    CultureId = table.Column<long>(type: "INTEGER", nullable: true),
                    BackupPolicyId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BackgroundJob", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BackgroundJob_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackgroundJob_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackgroundJob_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackgroundJob_BackgroundJob_PreviousBackgroundJobId",
                        column: x => x.PreviousBackgroundJobId,
                        principalTable: "BackgroundJob",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackgroundJob_BackupPolicy_BackupPolicyId",
                        column: x => x.BackupPolicyId,
                        principalTable: "BackupPolicy",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BackgroundJob_CulturePreference_CultureId",
                        column: x => x.CultureId,
                        principalTable: "CulturePreference",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "SchoolSetting",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CultureId = table.Column<long>(type: "INTEGER", nullable: true),
                    AcademicId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SchoolSetting", x => x.Id);
                    table.ForeignKey(
                        name: "FK_SchoolSetting_AcademicPreference_AcademicId",
                        column: x => x.AcademicId,
                        principalTable: "AcademicPreference",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SchoolSetting_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SchoolSetting_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SchoolSetting_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_SchoolSetting_CulturePreference_CultureId",
                        column: x => x.CultureId,
                        principalTable: "CulturePreference",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Widget",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DashboardId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Entity = table.Column<string>(type: "TEXT", nullable: true),
                    Resource = table.Column<string>(type: "TEXT", nullable: true),
                    Type = table.Column<string>(type: "TEXT", nullable: false),
                    X = table.Column<int>(type: "INTEGER", nullable: false),
                    Y = table.Column<int>(type: "INTEGER", nullable: false),
                    W = table.Column<int>(type: "INTEGER", nullable: true),
                    MinW = table.Column<int>(type: "INTEGER", nullable: true),
                    MaxW = table.Column<int>(type: "INTEGER", nullable: true),
                    H = table.Column<int>(type: "INTEGER", nullable: true),
                    MinH = table.Column<int>(type: "INTEGER", nullable: true),
                    MaxH = table.Column<int>(type: "INTEGER", nullable: true),
                    IsDraggable = table.Column<bool>(type: "INTEGER", nullable: true),
                    IsResizable = table.Column<bool>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Widget", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Widget_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Widget_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Widget_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Widget_Dashboard_DashboardId",
                        column: x => x.DashboardId,
                        principalTable: "Dashboard",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "OrganizationSetting",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CultureId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrganizationSetting", x => x.Id);
                    table.ForeignKey(
                        name: "FK_OrganizationSetting_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_OrganizationSetting_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_OrganizationSetting_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_OrganizationSetting_CulturePreference_CultureId",
                        column: x => x.CultureId,
                        principalTable: "CulturePreference",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "EduGroup",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    EducationId = table.Column<long>(type: "INTEGER", nullable: true),
                    Group = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EduGroup", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EduGroup_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EduGroup_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EduGroup_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EduGroup_Education_EducationId",
                        column: x => x.EducationId,
                        principalTable: "Education",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "GradeScaleGradingSystem",
                columns: table => new
                {
                    GradingSystemId = table.Column<long>(type: "INTEGER", nullable: false),
                    ScalesId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GradeScaleGradingSystem", x => new { x.GradingSystemId, x.ScalesId });
                    table.ForeignKey(
                        name: "FK_GradeScaleGradingSystem_GradeScale_ScalesId",
                        column: x => x.ScalesId,
                        principalTable: "GradeScale",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_GradeScaleGradingSystem_GradingSystem_GradingSystemId",
                        column: x => x.GradingSystemId,
                        principalTable: "GradingSystem",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Chat",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    MembershipId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Chat", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Chat_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Chat_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Chat_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Chat_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Chat_Membership_MembershipId",
                        column: x => x.MembershipId,
                        principalTable: "Membership",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "MembershipSubGroups",
                columns: table => new
                {
                    MembershipId = table.Column<long>(type: "INTEGER", nullable: false),
                    SubId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MembershipSubGroups", x => new { x.MembershipId, x.SubId });
                    table.ForeignKey(
                        name: "FK_MembershipSubGroups_Membership_MembershipId",
                        column: x => x.MembershipId,
                        principalTable: "Membership",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_MembershipSubGroups_Membership_SubId",
                        column: x => x.SubId,
                        principalTable: "Membership",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Permission",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GrantorId = table.Column<long>(type: "INTEGER", nullable: false),
                    MembershipId = table.Column<long>(type: "INTEGER", nullable: false),
                    Entity = table.Column<string>(type: "TEXT", nullable: false),
                    EntityId = table.Column<long>(type: "INTEGER", nullable: true),
                    Action = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Permission", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Permission_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Permission_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Permission_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Permission_Membership_GrantorId",
                        column: x => x.GrantorId,
                        principalTable: "Membership",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Permission_Membership_MembershipId",
                        column: x => x.MembershipId,
                        principalTable: "Membership",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Discount",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Percent = table.Column<double>(type: "REAL", nullable: true),
                    IsPopular = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsEnabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    DiscountedAmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Discount", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Discount_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discount_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discount_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discount_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discount_Money_DiscountedAmountId",
                        column: x => x.DiscountedAmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Pricing",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    InventoryId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    SubTitle = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Unit = table.Column<int>(type: "INTEGER", nullable: false),
                    MaxUnit = table.Column<long>(type: "INTEGER", nullable: true),
                    TimeSpan = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    ListingOrder = table.Column<int>(type: "INTEGER", nullable: true),
                    IsEnabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Pricing", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Pricing_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Pricing_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Pricing_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Pricing_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Preferences",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    EmailPreferenceId = table.Column<long>(type: "INTEGER", nullable: true),
                    AuthId = table.Column<long>(type: "INTEGER", nullable: true),
                    CultureId = table.Column<long>(type: "INTEGER", nullable: true),
                    NotificationId = table.Column<long>(type: "INTEGER", nullable: true),
                    BillingId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Preferences", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Preferences_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Preferences_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Preferences_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Preferences_AuthPreference_AuthId",
                        column: x => x.AuthId,
                        principalTable: "AuthPreference",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Preferences_BillingPreference_BillingId",
                        column: x => x.BillingId,
                        principalTable: "BillingPreference",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Preferences_CulturePreference_CultureId",
                        column: x => x.CultureId,
                        principalTable: "CulturePreference",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Preferences_EmailPreference_EmailPreferenceId",
                        column: x => x.EmailPreferenceId,
                        principalTable: "EmailPreference",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Preferences_NotificationPreference_NotificationId",
                        column: x => x.NotificationId,
                        principalTable: "NotificationPreference",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "DiscountPricing",
                columns: table => new
                {
                    DiscountsId = table.Column<long>(type: "INTEGER", nullable: false),
                    PricingsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DiscountPricing", x => new { x.DiscountsId, x.PricingsId });
                    table.ForeignKey(
                        name: "FK_DiscountPricing_Discount_DiscountsId",
                        column: x => x.DiscountsId,
                        principalTable: "Discount",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_DiscountPricing_Pricing_PricingsId",
                        column: x => x.PricingsId,
                        principalTable: "Pricing",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "PricingAttribute",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PricingId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    ListingOrder = table.Column<int>(type: "INTEGER", nullable: true),
                    Value = table.Column<bool>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PricingAttribute", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PricingAttribute_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PricingAttribute_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PricingAttribute_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PricingAttribute_Pricing_PricingId",
                        column: x => x.PricingId,
                        principalTable: "Pricing",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "PricingLimit",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PricingId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    ListingOrder = table.Column<int>(type: "INTEGER", nullable: true),
                    Value = table.Column<int>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PricingLimit", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PricingLimit_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PricingLimit_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PricingLimit_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PricingLimit_Pricing_PricingId",
                        column: x => x.PricingId,
                        principalTable: "Pricing",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Activity",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Color = table.Column<string>(type: "TEXT", nullable: true),
                    IsGraded = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsAttendanceTaken = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsStaffRequired = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsRoomRequired = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsDisciplineRequired = table.Column<bool>(type: "INTEGER", nullable: false),
                    Weight = table.Column<int>(type: "INTEGER", nullable: false),
                    ExaminationReportModelId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Activity", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Activity_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Activity_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Activity_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "ActivityDiscipline",
                columns: table => new
                {
                    ActivitiesId = table.Column<long>(type: "INTEGER", nullable: false),
                    DisciplinesId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActivityDiscipline", x => new { x.ActivitiesId, x.DisciplinesId });
                    table.ForeignKey(
                        name: "FK_ActivityDiscipline_Activity_ActivitiesId",
                        column: x => x.ActivitiesId,
                        principalTable: "Activity",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "ActivityRoom",
                columns: table => new
                {
                    ActivitiesId = table.Column<long>(type: "INTEGER", nullable: false),
                    RoomsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActivityRoom", x => new { x.ActivitiesId, x.RoomsId });
                    table.ForeignKey(
                        name: "FK_ActivityRoom_Activity_ActivitiesId",
                        column: x => x.ActivitiesId,
                        principalTable: "Activity",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "ActivityStaff",
                columns: table => new
                {
                    ActivitiesId = table.Column<long>(type: "INTEGER", nullable: false),
                    StaffsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActivityStaff", x => new { x.ActivitiesId, x.StaffsId });
                    table.ForeignKey(
                        name: "FK_ActivityStaff_Activity_ActivitiesId",
                        column: x => x.ActivitiesId,
                        principalTable: "Activity",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Address",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ZoneId = table.Column<long>(type: "INTEGER", nullable: true),
                    SocialLinksId = table.Column<long>(type: "INTEGER", nullable: true),
                    Fax = table.Column<string>(type: "TEXT", nullable: true),
                    Phone = table.Column<string>(type: "TEXT", nullable: true),
                    Email = table.Column<string>(type: "TEXT", nullable: true),
                    Company = table.Column<string>(type: "TEXT", nullable: true),
                    Country = table.Column<string>(type: "TEXT", nullable: true),
                    State = table.Column<string>(type: "TEXT", nullable: true),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Street = table.Column<string>(type: "TEXT", nullable: true),
                    Zip = table.Column<string>(type: "TEXT", nullable: true),
                    Building = table.Column<string>(type: "TEXT", nullable: true),
                    Flat = table.Column<string>(type: "TEXT", nullable: true),
                    Floor = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Address", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Address_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Address_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Address_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Address_SocialLinks_SocialLinksId",
                        column: x => x.SocialLinksId,
                        principalTable: "SocialLinks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "Admission",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: false),
                    EducationId = table.Column<long>(type: "INTEGER", nullable: true),
                    CvId = table.Column<long>(type: "INTEGER", nullable: true),
                    PhotoId = table.Column<long>(type: "INTEGER", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    IsSubmitted = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Admission", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Admission_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Admission_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Admission_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Admission_Education_EducationId",
                        column: x => x.EducationId,
                        principalTable: "Education",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "EduR",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    HaveStudied = table.Column<bool>(type: "INTEGER", nullable: false),
                    StudyDuration = table.Column<int>(type: "INTEGER", nullable: false),
                    HaveStudiedIn = table.Column<bool>(type: "INTEGER", nullable: false),
                    StudyInDuration = table.Column<int>(type: "INTEGER", nullable: false),
                    School = table.Column<string>(type: "TEXT", nullable: true),
                    Address = table.Column<string>(type: "TEXT", nullable: true),
                    HadExamination = table.Column<bool>(type: "INTEGER", nullable: false),
                    Examination = table.Column<string>(type: "TEXT", nullable: true),
                    ExaminationScore = table.Column<double>(type: "REAL", nullable: false),
                    ExaminationMaxScore = table.Column<double>(type: "REAL", nullable: false),
                    ExaminationDate = table.Column<long>(type: "BIGINT", nullable: true),
                    Level = table.Column<string>(type: "TEXT", nullable: false),
                    AdmissionId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EduR", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EduR_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EduR_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EduR_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EduR_Admission_AdmissionId",
                        column: x => x.AdmissionId,
                        principalTable: "Admission",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Approval",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OperationId = table.Column<long>(type: "INTEGER", nullable: false),
                    ApproverId = table.Column<long>(type: "INTEGER", nullable: false),
                    ApprovedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    ApprovedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    ExpiresOn = table.Column<long>(type: "BIGINT", nullable: true),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Approval", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Approval_Accounts_ApprovedBy",
                        column: x => x.ApprovedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Approval_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Approval_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Approval_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Assiduity",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    ScheduleId = table.Column<long>(type: "INTEGER", nullable: false),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: false),
                    EventDate = table.Column<long>(type: "BIGINT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    IsPresent = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsExcused = table.Column<bool>(type: "INTEGER", nullable: false),
                    Tardiness = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Assiduity", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Assiduity_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Assiduity_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Assiduity_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Assiduity_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "AuditTrail",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OperationId = table.Column<long>(type: "INTEGER", nullable: false),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AuditTrail", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AuditTrail_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AuditTrail_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AuditTrail_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AuditTrail_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Availability",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IsAvailable = table.Column<bool>(type: "INTEGER", nullable: false),
                    DayTime = table.Column<string>(type: "TEXT", nullable: false),
                    TimeLoad = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    MaxHoursPerWeek = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    MaxHoursPerDay = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Availability", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Availability_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Availability_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Availability_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "RRule",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Freq = table.Column<string>(type: "TEXT", nullable: false),
                    Interval = table.Column<int>(type: "INTEGER", nullable: true),
                    Count = table.Column<int>(type: "INTEGER", nullable: true),
                    ByDay = table.Column<string>(type: "TEXT", nullable: true),
                    ByMonth = table.Column<string>(type: "TEXT", nullable: true),
                    ByMonthDay = table.Column<string>(type: "TEXT", nullable: true),
                    ExDate = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    StartAt = table.Column<TimeOnly>(type: "TEXT", nullable: true),
                    EndsAt = table.Column<TimeOnly>(type: "TEXT", nullable: true),
                    AvailabilityId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RRule", x => x.Id);
                    table.ForeignKey(
                        name: "FK_RRule_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RRule_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RRule_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RRule_Availability_AvailabilityId",
                        column: x => x.AvailabilityId,
                        principalTable: "Availability",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "BankAccount",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ApprobationId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    BankName = table.Column<string>(type: "TEXT", nullable: true),
                    AccountNumber = table.Column<string>(type: "TEXT", nullable: true),
                    PaystackAccountCode = table.Column<string>(type: "TEXT", nullable: true),
                    CountryId = table.Column<int>(type: "INTEGER", nullable: false),
                    InitialAmount = table.Column<double>(type: "REAL", precision: 18, scale: 4, nullable: false),
                    Remark = table.Column<string>(type: "TEXT", nullable: true),
                    FinancialYearId = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BankAccount", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BankAccount_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BankAccount_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BankAccount_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "BankTransfer",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SourceId = table.Column<long>(type: "INTEGER", nullable: false),
                    TargetId = table.Column<long>(type: "INTEGER", nullable: false),
                    OperationId = table.Column<long>(type: "INTEGER", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BankTransfer", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BankTransfer_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BankTransfer_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BankTransfer_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BankTransfer_BankAccount_SourceId",
                        column: x => x.SourceId,
                        principalTable: "BankAccount",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BankTransfer_BankAccount_TargetId",
                        column: x => x.TargetId,
                        principalTable: "BankAccount",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "BankTransferItems",
                columns: table => new
                {
                    ItemsId = table.Column<long>(type: "INTEGER", nullable: false),
                    TransfersId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BankTransferItems", x => new { x.ItemsId, x.TransfersId });
                    table.ForeignKey(
                        name: "FK_BankTransferItems_BankTransfer_TransfersId",
                        column: x => x.TransfersId,
                        principalTable: "BankTransfer",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "BillingPlan",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BillingPlan", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BillingPlan_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BillingPlan_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BillingPlan_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "BiometricInfo",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FaceId = table.Column<long>(type: "INTEGER", nullable: true),
                    NationalIdNumber = table.Column<string>(type: "TEXT", nullable: true),
                    NationalIdRectoId = table.Column<long>(type: "INTEGER", nullable: true),
                    NationalIdVersoId = table.Column<long>(type: "INTEGER", nullable: true),
                    PassportNumber = table.Column<string>(type: "TEXT", nullable: true),
                    PassportRectoId = table.Column<long>(type: "INTEGER", nullable: true),
                    PassportVersoId = table.Column<long>(type: "INTEGER", nullable: true),
                    FingerPrintLeftId = table.Column<long>(type: "INTEGER", nullable: true),
                    FingerPrintRightId = table.Column<long>(type: "INTEGER", nullable: true),
                    FingerPrintThumbsId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BiometricInfo", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BiometricInfo_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BiometricInfo_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_BiometricInfo_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Building",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AvailabilityId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    AddressId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Building", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Building_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Building_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Building_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Building_Address_AddressId",
                        column: x => x.AddressId,
                        principalTable: "Address",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Building_Availability_AvailabilityId",
                        column: x => x.AvailabilityId,
                        principalTable: "Availability",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Room",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AvailabilityId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    BuildingId = table.Column<long>(type: "INTEGER", nullable: false),
                    Capacity = table.Column<int>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Room", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Room_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Room_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Room_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Room_Availability_AvailabilityId",
                        column: x => x.AvailabilityId,
                        principalTable: "Availability",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Room_Building_BuildingId",
                        column: x => x.BuildingId,
                        principalTable: "Building",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Campaign",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SectionId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Campaign", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Campaign_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Campaign_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Campaign_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "PaymentPlan",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    RRuleId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentPlan", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PaymentPlan_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlan_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlan_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlan_Campaign_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaign",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlan_RRule_RRuleId",
                        column: x => x.RRuleId,
                        principalTable: "RRule",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Term",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: false),
                    Category = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Weight = table.Column<int>(type: "INTEGER", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Term", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Term_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Term_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Term_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Term_Campaign_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaign",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Invoice",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Footer = table.Column<string>(type: "TEXT", nullable: true),
                    AccountBookId = table.Column<long>(type: "INTEGER", nullable: false),
                    PaymentPlanId = table.Column<long>(type: "INTEGER", nullable: true),
                    DueOn = table.Column<long>(type: "BIGINT", nullable: true),
                    ParentId = table.Column<long>(type: "INTEGER", nullable: true),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Invoice", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Invoice_AccountBook_AccountBookId",
                        column: x => x.AccountBookId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Invoice_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Invoice_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Invoice_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Invoice_Invoice_ParentId",
                        column: x => x.ParentId,
                        principalTable: "Invoice",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Invoice_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Invoice_PaymentPlan_PaymentPlanId",
                        column: x => x.PaymentPlanId,
                        principalTable: "PaymentPlan",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "PaymentPlanSubscription",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PaymentPlanId = table.Column<long>(type: "INTEGER", nullable: false),
                    AccountBookId = table.Column<long>(type: "INTEGER", nullable: false),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentPlanSubscription", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PaymentPlanSubscription_AccountBook_AccountBookId",
                        column: x => x.AccountBookId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlanSubscription_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlanSubscription_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlanSubscription_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentPlanSubscription_PaymentPlan_PaymentPlanId",
                        column: x => x.PaymentPlanId,
                        principalTable: "PaymentPlan",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "ExaminationReportModel",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    ShowSchoolLogo = table.Column<bool>(type: "INTEGER", nullable: false),
                    ShowBackgroundGraphic = table.Column<bool>(type: "INTEGER", nullable: false),
                    ShowFooter = table.Column<bool>(type: "INTEGER", nullable: false),
                    TermId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ExaminationReportModel", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ExaminationReportModel_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ExaminationReportModel_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ExaminationReportModel_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ExaminationReportModel_Term_TermId",
                        column: x => x.TermId,
                        principalTable: "Term",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "InvoiceLine",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    InvoiceId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    UnitCostId = table.Column<long>(type: "INTEGER", nullable: true),
                    Quantity = table.Column<int>(type: "INTEGER", nullable: true),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_InvoiceLine", x => x.Id);
                    table.ForeignKey(
                        name: "FK_InvoiceLine_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceLine_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceLine_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceLine_Invoice_InvoiceId",
                        column: x => x.InvoiceId,
                        principalTable: "Invoice",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_InvoiceLine_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceLine_Money_UnitCostId",
                        column: x => x.UnitCostId,
                        principalTable: "Money",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Payment",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    IsPaidBy = table.Column<string>(type: "TEXT", nullable: true),
                    AccountBookId = table.Column<long>(type: "INTEGER", nullable: false),
                    InvoiceId = table.Column<long>(type: "INTEGER", nullable: true),
                    State = table.Column<string>(type: "TEXT", nullable: true),
                    DueOn = table.Column<long>(type: "BIGINT", nullable: true),
                    PaidOn = table.Column<long>(type: "BIGINT", nullable: true),
                    RefundedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Method = table.Column<string>(type: "TEXT", nullable: true),
                    Quantity = table.Column<int>(type: "INTEGER", nullable: true),
                    StripeDetails_PaymentIntentId = table.Column<string>(type: "TEXT", nullable: true),
                    StripeDetails_CustomerId = table.Column<string>(type: "TEXT", nullable: true),
                    StripeDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    PayPalDetails_InvoiceId = table.Column<string>(type: "TEXT", nullable: true),
                    PayPalDetails_CustomerId = table.Column<string>(type: "TEXT", nullable: true),
                    PayPalDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    BankDetails_Name = table.Column<string>(type: "TEXT", nullable: true),
                    BankDetails_Number = table.Column<string>(type: "TEXT", nullable: true),
                    BankDetails_Description = table.Column<string>(type: "TEXT", nullable: true),
                    BankDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    PaystackDetails_Reference = table.Column<string>(type: "TEXT", nullable: true),
                    PaystackDetails_AuthorizationCode = table.Column<string>(type: "TEXT", nullable: true),
                    PaystackDetails_Channel = table.Column<string>(type: "TEXT", nullable: true),
                    PaystackDetails_Provider = table.Column<string>(type: "TEXT", nullable: true),
                    PaystackDetails_SubaccountCode = table.Column<string>(type: "TEXT", nullable: true),
                    PaystackDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    UnitCostId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Payment", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Payment_AccountBook_AccountBookId",
                        column: x => x.AccountBookId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payment_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payment_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payment_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payment_Invoice_InvoiceId",
                        column: x => x.InvoiceId,
                        principalTable: "Invoice",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payment_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payment_Money_UnitCostId",
                        column: x => x.UnitCostId,
                        principalTable: "Money",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Discipline",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Category = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    StudyLanguage = table.Column<string>(type: "TEXT", nullable: true),
                    IsTaught = table.Column<bool>(type: "INTEGER", nullable: false),
                    SessionDuration = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    SessionsPerWeek = table.Column<int>(type: "INTEGER", nullable: false),
                    ScheduleOptionId = table.Column<long>(type: "INTEGER", nullable: true),
                    ExaminationReportModelId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Discipline", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Discipline_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discipline_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discipline_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discipline_Availability_ScheduleOptionId",
                        column: x => x.ScheduleOptionId,
                        principalTable: "Availability",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Discipline_ExaminationReportModel_ExaminationReportModelId",
                        column: x => x.ExaminationReportModelId,
                        principalTable: "ExaminationReportModel",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Examination",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    IsDraft = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsPublished = table.Column<bool>(type: "INTEGER", nullable: false),
                    ReportModelId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Examination", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Examination_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Examination_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Examination_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Examination_ExaminationReportModel_ReportModelId",
                        column: x => x.ReportModelId,
                        principalTable: "ExaminationReportModel",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Operation",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Percent = table.Column<int>(type: "INTEGER", nullable: true),
                    RunnerEntryId = table.Column<long>(type: "INTEGER", nullable: true),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    PaymentId = table.Column<long>(type: "INTEGER", nullable: true),
                    ErrorId = table.Column<long>(type: "INTEGER", nullable: true),
                    Priority = table.Column<string>(type: "TEXT", nullable: true),
                    Timeout = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    Delay = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    RetryCount = table.Column<int>(type: "INTEGER", nullable: true),
                    Tags = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    EntityId = table.Column<long>(type: "INTEGER", nullable: true),
                    Entity = table.Column<string>(type: "TEXT", nullable: true),
                    Action = table.Column<string>(type: "TEXT", nullable: false),
                    State = table.Column<string>(type: "TEXT", nullable: false),
                    MaxSteps = table.Column<int>(type: "INTEGER", nullable: true),
                    Step = table.Column<int>(type: "INTEGER", nullable: true),
                    StepName = table.Column<string>(type: "TEXT", nullable: true),
                    BackgroundJobId = table.Column<long>(type: "INTEGER", nullable: true),
                    NotificationPreferenceId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Operation", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Operation_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Operation_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Operation_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Operation_BackgroundJob_BackgroundJobId",
                        column: x => x.BackgroundJobId,
                        principalTable: "BackgroundJob",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Operation_Error_ErrorId",
                        column: x => x.ErrorId,
                        principalTable: "Error",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Operation_JobAgent_RunnerEntryId",
                        column: x => x.RunnerEntryId,
                        principalTable: "JobAgent",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Operation_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Operation_NotificationPreference_NotificationPreferenceId",
                        column: x => x.NotificationPreferenceId,
                        principalTable: "NotificationPreference",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Operation_Payment_PaymentId",
                        column: x => x.PaymentId,
                        principalTable: "Payment",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Lesson",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DisciplineId = table.Column<long>(type: "INTEGER", nullable: false),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    IsDone = table.Column<bool>(type: "INTEGER", nullable: false),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Lesson", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Lesson_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Lesson_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Lesson_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Lesson_Campaign_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaign",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Lesson_Discipline_DisciplineId",
                        column: x => x.DisciplineId,
                        principalTable: "Discipline",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "QcmQuestion",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DisciplineId = table.Column<long>(type: "INTEGER", nullable: true),
                    QuestionText = table.Column<string>(type: "TEXT", nullable: true),
                    QuestionGroup = table.Column<string>(type: "TEXT", nullable: true),
                    QuestionNumber = table.Column<string>(type: "TEXT", nullable: true),
                    TotalPoint = table.Column<double>(type: "REAL", nullable: false),
                    GradeMethod = table.Column<string>(type: "TEXT", nullable: false),
                    ResponseType = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QcmQuestion", x => x.Id);
                    table.ForeignKey(
                        name: "FK_QcmQuestion_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QcmQuestion_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QcmQuestion_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QcmQuestion_Discipline_DisciplineId",
                        column: x => x.DisciplineId,
                        principalTable: "Discipline",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "DbObject",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    MethodGenericArgumentsId = table.Column<long>(type: "INTEGER", nullable: true),
                    MethodParametersId = table.Column<long>(type: "INTEGER", nullable: true),
                    OperationId = table.Column<long>(type: "INTEGER", nullable: true),
                    IsArray = table.Column<bool>(type: "INTEGER", nullable: false),
                    Initial = table.Column<string>(type: "TEXT", nullable: true),
                    Value = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    ListingOrder = table.Column<int>(type: "INTEGER", nullable: true),
                    AssemblyName = table.Column<string>(type: "TEXT", nullable: true),
                    TypeName = table.Column<string>(type: "TEXT", nullable: true),
                    ReferencedEntity = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbObject", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DbObject_BackgroundJob_MethodGenericArgumentsId",
                        column: x => x.MethodGenericArgumentsId,
                        principalTable: "BackgroundJob",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DbObject_BackgroundJob_MethodParametersId",
                        column: x => x.MethodParametersId,
                        principalTable: "BackgroundJob",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DbObject_Operation_OperationId",
                        column: x => x.OperationId,
                        principalTable: "Operation",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Notification",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    EmailedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    SmsSentOn = table.Column<long>(type: "BIGINT", nullable: true),
                    PushedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    ReadOn = table.Column<long>(type: "BIGINT", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    OperationId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Notification", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Notification_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Notification_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Notification_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Notification_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Notification_Operation_OperationId",
                        column: x => x.OperationId,
                        principalTable: "Operation",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "PaymentTransfer",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SourceId = table.Column<long>(type: "INTEGER", nullable: false),
                    TargetId = table.Column<long>(type: "INTEGER", nullable: false),
                    OperationId = table.Column<long>(type: "INTEGER", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentTransfer", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PaymentTransfer_AccountBook_SourceId",
                        column: x => x.SourceId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentTransfer_AccountBook_TargetId",
                        column: x => x.TargetId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentTransfer_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentTransfer_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentTransfer_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaymentTransfer_Operation_OperationId",
                        column: x => x.OperationId,
                        principalTable: "Operation",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Chapter",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    LessonId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Summary = table.Column<string>(type: "TEXT", nullable: true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    IsDone = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Chapter", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Chapter_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Chapter_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Chapter_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Chapter_Lesson_LessonId",
                        column: x => x.LessonId,
                        principalTable: "Lesson",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "LessonQcmQuestion",
                columns: table => new
                {
                    EvaluationQuestionsId = table.Column<long>(type: "INTEGER", nullable: false),
                    LessonsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LessonQcmQuestion", x => new { x.EvaluationQuestionsId, x.LessonsId });
                    table.ForeignKey(
                        name: "FK_LessonQcmQuestion_Lesson_LessonsId",
                        column: x => x.LessonsId,
                        principalTable: "Lesson",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_LessonQcmQuestion_QcmQuestion_EvaluationQuestionsId",
                        column: x => x.EvaluationQuestionsId,
                        principalTable: "QcmQuestion",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "QuestionSet",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    QuestionId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QuestionSet", x => x.Id);
                    table.ForeignKey(
                        name: "FK_QuestionSet_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QuestionSet_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QuestionSet_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QuestionSet_QcmQuestion_QuestionId",
                        column: x => x.QuestionId,
                        principalTable: "QcmQuestion",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "PaymentTransferItems",
                columns: table => new
                {
                    ItemsId = table.Column<long>(type: "INTEGER", nullable: false),
                    TransfersId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaymentTransferItems", x => new { x.ItemsId, x.TransfersId });
                    table.ForeignKey(
                        name: "FK_PaymentTransferItems_PaymentTransfer_TransfersId",
                        column: x => x.TransfersId,
                        principalTable: "PaymentTransfer",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_PaymentTransferItems_Payment_ItemsId",
                        column: x => x.ItemsId,
                        principalTable: "Payment",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Classes",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    DisciplineId = table.Column<long>(type: "INTEGER", nullable: false),
                    ActivityId = table.Column<long>(type: "INTEGER", nullable: false),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: true),
                    TermId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    TimeSpan = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    TimeUnit = table.Column<string>(type: "TEXT", nullable: false),
                    MaxDaily = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    SessionDuration = table.Column<TimeSpan>(type: "TEXT", nullable: false),
                    Priority = table.Column<int>(type: "INTEGER", nullable: false),
                    TimePreference = table.Column<string>(type: "TEXT", nullable: false),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Classes", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Classes_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Classes_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Classes_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Classes_Activity_ActivityId",
                        column: x => x.ActivityId,
                        principalTable: "Activity",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Classes_Campaign_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaign",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Classes_Discipline_DisciplineId",
                        column: x => x.DisciplineId,
                        principalTable: "Discipline",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Classes_Term_TermId",
                        column: x => x.TermId,
                        principalTable: "Term",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Comment",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    PostId = table.Column<long>(type: "INTEGER", nullable: false),
                    Body = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Comment", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Comment_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Comment_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Comment_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Comment_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Coordinate",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PreviousId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    Altitude = table.Column<double>(type: "REAL", nullable: true),
                    Precision = table.Column<double>(type: "REAL", nullable: true),
                    PolygonId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Coordinate", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Coordinate_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Coordinate_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Coordinate_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Coordinate_Coordinate_PreviousId",
                        column: x => x.PreviousId,
                        principalTable: "Coordinate",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Course",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    DisciplineId = table.Column<long>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Weight = table.Column<int>(type: "INTEGER", nullable: false),
                    Requirement = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Course", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Course_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Course_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Course_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Course_Discipline_DisciplineId",
                        column: x => x.DisciplineId,
                        principalTable: "Discipline",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "CourseEnrollment",
                columns: table => new
                {
                    CoursesId = table.Column<long>(type: "INTEGER", nullable: false),
                    EnrollmentsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CourseEnrollment", x => new { x.CoursesId, x.EnrollmentsId });
                    table.ForeignKey(
                        name: "FK_CourseEnrollment_Course_CoursesId",
                        column: x => x.CoursesId,
                        principalTable: "Course",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "DateSpan",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    RRuleId = table.Column<long>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DateSpan", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DateSpan_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DateSpan_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DateSpan_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DateSpan_RRule_RRuleId",
                        column: x => x.RRuleId,
                        principalTable: "RRule",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "DeliveryItem",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StockId = table.Column<long>(type: "INTEGER", nullable: true),
                    BackgroundJobId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    SmsDetails_Name = table.Column<string>(type: "TEXT", nullable: true),
                    SmsDetails_PhoneNumber = table.Column<string>(type: "TEXT", nullable: true),
                    SmsDetails_Body = table.Column<string>(type: "TEXT", nullable: true),
                    SmsDetails_From = table.Column<string>(type: "TEXT", nullable: true),
                    SmsDetails_Provider = table.Column<string>(type: "TEXT", nullable: true),
                    SmsDetails_Country = table.Column<string>(type: "TEXT", nullable: true),
                    SmsDetails_Quantity = table.Column<int>(type: "INTEGER", nullable: true),
                    SmsDetails_Route = table.Column<string>(type: "TEXT", nullable: true),
                    SmsDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    EmailDetails_Email = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Name = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Subject = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Body = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Template = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Model = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_From = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_ReplyTo = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Referrer = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Host = table.Column<string>(type: "TEXT", nullable: true),
                    EmailDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    DeliveryId = table.Column<long>(type: "INTEGER", nullable: true),
                    DeliveryBatchId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DeliveryItem", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DeliveryItem_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryItem_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryItem_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryItem_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryItem_BackgroundJob_BackgroundJobId",
                        column: x => x.BackgroundJobId,
                        principalTable: "BackgroundJob",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DeliveryItem_DeliveryBatch_DeliveryBatchId",
                        column: x => x.DeliveryBatchId,
                        principalTable: "DeliveryBatch",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "DisciplineSpecialists",
                columns: table => new
                {
                    DisciplinesId = table.Column<long>(type: "INTEGER", nullable: false),
                    SpecialistsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DisciplineSpecialists", x => new { x.DisciplinesId, x.SpecialistsId });
                    table.ForeignKey(
                        name: "FK_DisciplineSpecialists_Discipline_DisciplinesId",
                        column: x => x.DisciplinesId,
                        principalTable: "Discipline",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Draft",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IsDraft = table.Column<bool>(type: "INTEGER", nullable: false, computedColumnSql: "CASE WHEN [OrganizationId] IS NULL THEN 0 ELSE 1 END", stored: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Draft", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Draft_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Draft_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Draft_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "EducationSystem",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GradingSystemId = table.Column<long>(type: "INTEGER", nullable: false),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    EnrollmentId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Duration = table.Column<int>(type: "INTEGER", nullable: true),
                    Specialization = table.Column<string>(type: "TEXT", nullable: true),
                    Level = table.Column<string>(type: "TEXT", nullable: true),
                    LevelName = table.Column<string>(type: "TEXT", nullable: true),
                    StudySystem = table.Column<string>(type: "TEXT", nullable: false),
                    Category = table.Column<string>(type: "TEXT", nullable: false),
                    GradeNaming = table.Column<string>(type: "TEXT", nullable: true),
                    Diploma = table.Column<string>(type: "TEXT", nullable: true),
                    Language = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EducationSystem", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EducationSystem_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EducationSystem_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EducationSystem_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EducationSystem_EnrollmentSetting_EnrollmentId",
                        column: x => x.EnrollmentId,
                        principalTable: "EnrollmentSetting",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EducationSystem_GradingSystem_GradingSystemId",
                        column: x => x.GradingSystemId,
                        principalTable: "GradingSystem",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "EmailServiceProvider",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    IsEnabled = table.Column<bool>(type: "INTEGER", nullable: false),
                    Rating = table.Column<int>(type: "INTEGER", nullable: false),
                    Provider = table.Column<string>(type: "TEXT", nullable: false),
                    Server = table.Column<string>(type: "TEXT", nullable: true),
                    Port = table.Column<int>(type: "INTEGER", nullable: false),
                    UseSSl = table.Column<bool>(type: "INTEGER", nullable: false),
                    Login = table.Column<string>(type: "TEXT", nullable: true),
                    Password = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EmailServiceProvider", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EmailServiceProvider_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EmailServiceProvider_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EmailServiceProvider_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Enrollment",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: false),
                    ApprovalId = table.Column<long>(type: "INTEGER", nullable: true),
                    PlanId = table.Column<long>(type: "INTEGER", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Enrollment", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Enrollment_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Enrollment_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Enrollment_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Enrollment_Approval_ApprovalId",
                        column: x => x.ApprovalId,
                        principalTable: "Approval",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Enrollment_Campaign_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaign",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "EntranceRule",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    EntranceRuleId = table.Column<long>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    DemandType = table.Column<string>(type: "TEXT", nullable: false),
                    MarkRequire = table.Column<double>(type: "REAL", nullable: false),
                    MarkMax = table.Column<double>(type: "REAL", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EntranceRule", x => x.Id);
                    table.ForeignKey(
                        name: "FK_EntranceRule_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EntranceRule_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_EntranceRule_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "FileEntry",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ParentId = table.Column<long>(type: "INTEGER", nullable: true),
                    Type = table.Column<string>(type: "TEXT", nullable: false),
                    Partition = table.Column<string>(type: "TEXT", nullable: true),
                    Size = table.Column<long>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    EduGroupId = table.Column<long>(type: "INTEGER", nullable: true),
                    EducationId = table.Column<long>(type: "INTEGER", nullable: true),
                    LessonId = table.Column<long>(type: "INTEGER", nullable: true),
                    QuestionSetIllustration = table.Column<long>(type: "INTEGER", nullable: true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FileEntry", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FileEntry_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_EduGroup_EduGroupId",
                        column: x => x.EduGroupId,
                        principalTable: "EduGroup",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_Education_EducationId",
                        column: x => x.EducationId,
                        principalTable: "Education",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_FileEntry_ParentId",
                        column: x => x.ParentId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_Lesson_LessonId",
                        column: x => x.LessonId,
                        principalTable: "Lesson",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_FileEntry_QuestionSet_QuestionSetIllustration",
                        column: x => x.QuestionSetIllustration,
                        principalTable: "QuestionSet",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "LegalProfile",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ApprovalId = table.Column<long>(type: "INTEGER", nullable: true),
                    FolderId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Email = table.Column<string>(type: "TEXT", nullable: true),
                    Phone = table.Column<string>(type: "TEXT", nullable: true),
                    TaxId = table.Column<string>(type: "TEXT", nullable: true),
                    RegistrationNumber = table.Column<string>(type: "TEXT", nullable: true),
                    Country = table.Column<string>(type: "TEXT", nullable: true),
                    State = table.Column<string>(type: "TEXT", nullable: true),
                    City = table.Column<string>(type: "TEXT", nullable: true),
                    Street = table.Column<string>(type: "TEXT", nullable: true),
                    PostalCode = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LegalProfile", x => x.Id);
                    table.ForeignKey(
                        name: "FK_LegalProfile_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_LegalProfile_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_LegalProfile_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_LegalProfile_Approval_ApprovalId",
                        column: x => x.ApprovalId,
                        principalTable: "Approval",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_LegalProfile_FileEntry_FolderId",
                        column: x => x.FolderId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Message",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ChatId = table.Column<long>(type: "INTEGER", nullable: false),
                    OwnerId = table.Column<long>(type: "INTEGER", nullable: false),
                    ParentMessageId = table.Column<long>(type: "INTEGER", nullable: true),
                    FileId = table.Column<long>(type: "INTEGER", nullable: true),
                    Text = table.Column<string>(type: "TEXT", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountId1 = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Message", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Message_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Message_Accounts_AccountId1",
                        column: x => x.AccountId1,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Message_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Message_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Message_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Message_Accounts_OwnerId",
                        column: x => x.OwnerId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Message_Chat_ChatId",
                        column: x => x.ChatId,
                        principalTable: "Chat",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Message_FileEntry_FileId",
                        column: x => x.FileId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Message_Message_ParentMessageId",
                        column: x => x.ParentMessageId,
                        principalTable: "Message",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Polygon",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ImageId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Polygon", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Polygon_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Polygon_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Polygon_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Polygon_FileEntry_ImageId",
                        column: x => x.ImageId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Post",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    DocumentId = table.Column<long>(type: "INTEGER", nullable: true),
                    Discipline = table.Column<string>(type: "TEXT", nullable: true),
                    Body = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Post", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Post_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Post_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Post_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Post_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Post_FileEntry_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "FileEntry",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "Submission",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SubmissionId = table.Column<long>(type: "INTEGER", nullable: false),
                    AdmissionId = table.Column<long>(type: "INTEGER", nullable: true),
                    RuleId = table.Column<long>(type: "INTEGER", nullable: false),
                    DocumentId = table.Column<long>(type: "INTEGER", nullable: true),
                    Mark = table.Column<double>(type: "REAL", nullable: false),
                    IsConditionMeet = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Submission", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Submission_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Submission_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Submission_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Submission_Admission_AdmissionId",
                        column: x => x.AdmissionId,
                        principalTable: "Admission",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Submission_EntranceRule_RuleId",
                        column: x => x.RuleId,
                        principalTable: "EntranceRule",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Submission_FileEntry_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Like",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    PostId = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Like", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Like_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Like_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Like_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Like_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Like_Post_PostId",
                        column: x => x.PostId,
                        principalTable: "Post",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Graders",
                columns: table => new
                {
                    GradersId = table.Column<long>(type: "INTEGER", nullable: false),
                    GradingId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Graders", x => new { x.GradersId, x.GradingId });
                });

            migrationBuilder.CreateTable(
                name: "Group",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    TrackId = table.Column<long>(type: "INTEGER", nullable: false),
                    SectionId = table.Column<long>(type: "INTEGER", nullable: true),
                    PreviewGroupId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Capacity = table.Column<int>(type: "INTEGER", nullable: false),
                    Level = table.Column<int>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Credit = table.Column<int>(type: "INTEGER", nullable: false),
                    RequiredCredit = table.Column<int>(type: "INTEGER", nullable: false),
                    Requirement = table.Column<string>(type: "TEXT", nullable: false),
                    IsAdmissionRequired = table.Column<bool>(type: "INTEGER", nullable: false),
                    IsOpenForAdmission = table.Column<bool>(type: "INTEGER", nullable: false),
                    MinEntranceAge = table.Column<int>(type: "INTEGER", nullable: false),
                    MaxEntranceAge = table.Column<int>(type: "INTEGER", nullable: false),
                    AvailabilityId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Group", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Group_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Group_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Group_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Group_Availability_AvailabilityId",
                        column: x => x.AvailabilityId,
                        principalTable: "Availability",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Group_Group_PreviewGroupId",
                        column: x => x.PreviewGroupId,
                        principalTable: "Group",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "GroupActivity",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ActivityId = table.Column<long>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    Coeff = table.Column<int>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GroupActivity", x => x.Id);
                    table.ForeignKey(
                        name: "FK_GroupActivity_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupActivity_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupActivity_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupActivity_Activity_ActivityId",
                        column: x => x.ActivityId,
                        principalTable: "Activity",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_GroupActivity_Group_GroupId",
                        column: x => x.GroupId,
                        principalTable: "Group",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "GroupPaymentPlan",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    PaymentPlanId = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GroupPaymentPlan", x => x.Id);
                    table.ForeignKey(
                        name: "FK_GroupPaymentPlan_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupPaymentPlan_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupPaymentPlan_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupPaymentPlan_Group_GroupId",
                        column: x => x.GroupId,
                        principalTable: "Group",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_GroupPaymentPlan_PaymentPlan_PaymentPlanId",
                        column: x => x.PaymentPlanId,
                        principalTable: "PaymentPlan",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "IdentityGroup",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: false),
                    TrackId = table.Column<long>(type: "INTEGER", nullable: true),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    IsMutable = table.Column<bool>(type: "INTEGER", nullable: false),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    IdentityGroupId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_IdentityGroup", x => x.Id);
                    table.ForeignKey(
                        name: "FK_IdentityGroup_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_IdentityGroup_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_IdentityGroup_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_IdentityGroup_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_IdentityGroup_Group_GroupId",
                        column: x => x.GroupId,
                        principalTable: "Group",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_IdentityGroup_IdentityGroup_IdentityGroupId",
                        column: x => x.IdentityGroupId,
                        principalTable: "IdentityGroup",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "InvoiceItem",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    PlanId = table.Column<long>(type: "INTEGER", nullable: true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    Quantity = table.Column<int>(type: "INTEGER", nullable: true),
                    UnitCostId = table.Column<long>(type: "INTEGER", nullable: true),
                    DueOn = table.Column<long>(type: "BIGINT", nullable: true),
                    DiscountId = table.Column<long>(type: "INTEGER", nullable: true),
                    Amount = table.Column<double>(type: "REAL", precision: 18, scale: 4, nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_InvoiceItem", x => x.Id);
                    table.ForeignKey(
                        name: "FK_InvoiceItem_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceItem_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceItem_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceItem_BillingPlan_PlanId",
                        column: x => x.PlanId,
                        principalTable: "BillingPlan",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceItem_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceItem_Money_DiscountId",
                        column: x => x.DiscountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_InvoiceItem_Money_UnitCostId",
                        column: x => x.UnitCostId,
                        principalTable: "Money",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "JobPosition",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AddressId = table.Column<long>(type: "INTEGER", nullable: true),
                    ContractType = table.Column<string>(type: "TEXT", nullable: true),
                    EmployerName = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<string>(type: "TEXT", nullable: false),
                    Department = table.Column<string>(type: "TEXT", nullable: true),
                    Qualification = table.Column<string>(type: "TEXT", nullable: true),
                    Specialization = table.Column<string>(type: "TEXT", nullable: true),
                    Responsibilities = table.Column<string>(type: "TEXT", nullable: true),
                    Requirements = table.Column<string>(type: "TEXT", nullable: true),
                    Benefits = table.Column<string>(type: "TEXT", nullable: true),
                    Skills = table.Column<string>(type: "TEXT", nullable: true),
                    SalaryFrequency = table.Column<string>(type: "TEXT", nullable: false),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_JobPosition", x => x.Id);
                    table.ForeignKey(
                        name: "FK_JobPosition_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_JobPosition_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_JobPosition_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_JobPosition_Address_AddressId",
                        column: x => x.AddressId,
                        principalTable: "Address",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Mark",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: false),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: false),
                    ScheduleId = table.Column<long>(type: "INTEGER", nullable: false),
                    Score = table.Column<double>(type: "REAL", nullable: false),
                    Weight = table.Column<int>(type: "INTEGER", nullable: false),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    NotificationId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Mark", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Mark_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Mark_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Mark_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Mark_Notification_NotificationId",
                        column: x => x.NotificationId,
                        principalTable: "Notification",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Organization",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AccountBookId = table.Column<long>(type: "INTEGER", nullable: true),
                    PrincipalId = table.Column<long>(type: "INTEGER", nullable: true),
                    MembershipId = table.Column<long>(type: "INTEGER", nullable: true),
                    ParentId = table.Column<long>(type: "INTEGER", nullable: true),
                    AddressId = table.Column<long>(type: "INTEGER", nullable: true),
                    LogoId = table.Column<long>(type: "INTEGER", nullable: true),
                    FolderId = table.Column<long>(type: "INTEGER", nullable: true),
                    LegalProfileId = table.Column<long>(type: "INTEGER", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Motto = table.Column<string>(type: "TEXT", nullable: true),
                    SettingId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Organization", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Organization_AccountBook_AccountBookId",
                        column: x => x.AccountBookId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_Address_AddressId",
                        column: x => x.AddressId,
                        principalTable: "Address",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_FileEntry_FolderId",
                        column: x => x.FolderId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_FileEntry_LogoId",
                        column: x => x.LogoId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_LegalProfile_LegalProfileId",
                        column: x => x.LegalProfileId,
                        principalTable: "LegalProfile",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_Membership_MembershipId",
                        column: x => x.MembershipId,
                        principalTable: "Membership",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_OrganizationSetting_SettingId",
                        column: x => x.SettingId,
                        principalTable: "OrganizationSetting",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Organization_Organization_ParentId",
                        column: x => x.ParentId,
                        principalTable: "Organization",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Owner",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Owner", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Owner_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Owner_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Owner_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Owner_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Owner_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Program",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    LogoId = table.Column<long>(type: "INTEGER", nullable: true),
                    ApprovalId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Program", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Program_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Program_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Program_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Program_Approval_ApprovalId",
                        column: x => x.ApprovalId,
                        principalTable: "Approval",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Program_FileEntry_LogoId",
                        column: x => x.LogoId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Program_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "School",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OwnerId = table.Column<long>(type: "INTEGER", nullable: false),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    AddressId = table.Column<long>(type: "INTEGER", nullable: true),
                    LogoId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Academy = table.Column<string>(type: "TEXT", nullable: true),
                    Motto = table.Column<string>(type: "TEXT", nullable: true),
                    Level = table.Column<string>(type: "TEXT", nullable: false),
                    SettingId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_School", x => x.Id);
                    table.ForeignKey(
                        name: "FK_School_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_School_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_School_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_School_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_School_Address_AddressId",
                        column: x => x.AddressId,
                        principalTable: "Address",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_School_FileEntry_LogoId",
                        column: x => x.LogoId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_School_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_School_SchoolSetting_SettingId",
                        column: x => x.SettingId,
                        principalTable: "SchoolSetting",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Team",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    MembershipId = table.Column<long>(type: "INTEGER", nullable: false),
                    ParentId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    DisabledOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Team", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Team_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Team_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Team_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Team_Membership_MembershipId",
                        column: x => x.MembershipId,
                        principalTable: "Membership",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Team_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Team_Team_ParentId",
                        column: x => x.ParentId,
                        principalTable: "Team",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Zone",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    AdministrativeDivision = table.Column<string>(type: "TEXT", nullable: true),
                    Level = table.Column<string>(type: "TEXT", nullable: false),
                    PolicyFlags = table.Column<string>(type: "TEXT", nullable: false),
                    PolygonId = table.Column<long>(type: "INTEGER", nullable: true),
                    ZoneId = table.Column<long>(type: "INTEGER", nullable: true),
                    CoordinateId = table.Column<long>(type: "INTEGER", nullable: true),
                    FlagId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Zone", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Zone_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Zone_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Zone_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Zone_Coordinate_CoordinateId",
                        column: x => x.CoordinateId,
                        principalTable: "Coordinate",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Zone_FileEntry_FlagId",
                        column: x => x.FlagId,
                        principalTable: "FileEntry",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Zone_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Zone_Polygon_PolygonId",
                        column: x => x.PolygonId,
                        principalTable: "Polygon",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Zone_Zone_ZoneId",
                        column: x => x.ZoneId,
                        principalTable: "Zone",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "Section",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Section", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Section_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Section_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Section_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Section_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Section_School_SchoolId",
                        column: x => x.SchoolId,
                        principalTable: "School",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Staff",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    SupervisorId = table.Column<long>(type: "INTEGER", nullable: true),
                    JobPositionId = table.Column<long>(type: "INTEGER", nullable: true),
                    ApprovalId = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    AvailabilityId = table.Column<long>(type: "INTEGER", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    AccountBookId = table.Column<long>(type: "INTEGER", nullable: true),
                    Department = table.Column<string>(type: "TEXT", nullable: true),
                    Qualification = table.Column<string>(type: "TEXT", nullable: true),
                    Period = table.Column<string>(type: "TEXT", nullable: false),
                    PreRegistration_FirstName = table.Column<string>(type: "TEXT", nullable: true),
                    PreRegistration_LastName = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Staff", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Staff_AccountBook_AccountBookId",
                        column: x => x.AccountBookId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Approval_ApprovalId",
                        column: x => x.ApprovalId,
                        principalTable: "Approval",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Availability_AvailabilityId",
                        column: x => x.AvailabilityId,
                        principalTable: "Availability",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_JobPosition_JobPositionId",
                        column: x => x.JobPositionId,
                        principalTable: "JobPosition",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    table.ForeignKey(
                        name: "FK_Staff_School_SchoolId",
                        column: x => x.SchoolId,
                        principalTable: "School",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Staff_Staff_SupervisorId",
                        column: x => x.SupervisorId,
                        principalTable: "Staff",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Student",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: false),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false),
                    ApprovalId = table.Column<long>(type: "INTEGER", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<string>(type: "TEXT", nullable: true),
                    AccountBookId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Student", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Student_AccountBook_AccountBookId",
                        column: x => x.AccountBookId,
                        principalTable: "AccountBook",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Student_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Student_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Student_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Student_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Student_Approval_ApprovalId",
                        column: x => x.ApprovalId,
                        principalTable: "Approval",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Student_School_SchoolId",
                        column: x => x.SchoolId,
                        principalTable: "School",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Track",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    EducationSystemId = table.Column<long>(type: "INTEGER", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Faculty = table.Column<string>(type: "TEXT", nullable: true),
                    Department = table.Column<string>(type: "TEXT", nullable: true),
                    EntranceLevel = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Track", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Track_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Track_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Track_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Track_EducationSystem_EducationSystemId",
                        column: x => x.EducationSystemId,
                        principalTable: "EducationSystem",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Track_School_SchoolId",
                        column: x => x.SchoolId,
                        principalTable: "School",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "RuleSetting",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: true),
                    ZoneId = table.Column<long>(type: "INTEGER", nullable: true),
                    EntityKind = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    DisabledOn = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RuleSetting", x => x.Id);
                    table.ForeignKey(
                        name: "FK_RuleSetting_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RuleSetting_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RuleSetting_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RuleSetting_Campaign_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaign",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RuleSetting_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_RuleSetting_Zone_ZoneId",
                        column: x => x.ZoneId,
                        principalTable: "Zone",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Paycheck",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: false),
                    PaymentId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    PayDay = table.Column<long>(type: "BIGINT", nullable: true),
                    TotalId = table.Column<long>(type: "INTEGER", nullable: true),
                    Total = table.Column<double>(type: "REAL", precision: 18, scale: 4, nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Paycheck", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Paycheck_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Paycheck_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Paycheck_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Paycheck_Money_TotalId",
                        column: x => x.TotalId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Paycheck_Payment_PaymentId",
                        column: x => x.PaymentId,
                        principalTable: "Payment",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Paycheck_Staff_StaffId",
                        column: x => x.StaffId,
                        principalTable: "Staff",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Salary",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: true),
                    DisciplineId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    SalaryType = table.Column<string>(type: "TEXT", nullable: false),
                    Worked = table.Column<TimeSpan>(type: "TEXT", nullable: true),
                    Percentage = table.Column<double>(type: "REAL", nullable: true),
                    HourPayId = table.Column<long>(type: "INTEGER", nullable: true),
                    Amount = table.Column<double>(type: "REAL", precision: 18, scale: 4, nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Salary", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Salary_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Salary_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Salary_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Salary_Discipline_DisciplineId",
                        column: x => x.DisciplineId,
                        principalTable: "Discipline",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Salary_Group_GroupId",
                        column: x => x.GroupId,
                        principalTable: "Group",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Salary_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Salary_Money_HourPayId",
                        column: x => x.HourPayId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Salary_Staff_StaffId",
                        column: x => x.StaffId,
                        principalTable: "Staff",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Schedule",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    StartOn = table.Column<long>(type: "BIGINT", nullable: true),
                    EndsOn = table.Column<long>(type: "BIGINT", nullable: true),
                    RecurrenceDays = table.Column<string>(type: "TEXT", nullable: true),
                    StartAt = table.Column<TimeOnly>(type: "TEXT", nullable: false),
                    EndsAt = table.Column<TimeOnly>(type: "TEXT", nullable: false),
                    FolderId = table.Column<long>(type: "INTEGER", nullable: true),
                    RRuleId = table.Column<long>(type: "INTEGER", nullable: true),
                    TeacherId = table.Column<long>(type: "INTEGER", nullable: true),
                    ActivityId = table.Column<long>(type: "INTEGER", nullable: true),
                    DisciplineId = table.Column<long>(type: "INTEGER", nullable: true),
                    RoomId = table.Column<long>(type: "INTEGER", nullable: true),
                    ChatId = table.Column<long>(type: "INTEGER", nullable: true),
                    Link = table.Column<string>(type: "TEXT", nullable: true),
                    ExaminationId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Schedule", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Schedule_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Activity_ActivityId",
                        column: x => x.ActivityId,
                        principalTable: "Activity",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Chat_ChatId",
                        column: x => x.ChatId,
                        principalTable: "Chat",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Discipline_DisciplineId",
                        column: x => x.DisciplineId,
                        principalTable: "Discipline",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Examination_ExaminationId",
                        column: x => x.ExaminationId,
                        principalTable: "Examination",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_FileEntry_FolderId",
                        column: x => x.FolderId,
                        principalTable: "FileEntry",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_RRule_RRuleId",
                        column: x => x.RRuleId,
                        principalTable: "RRule",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Room_RoomId",
                        column: x => x.RoomId,
                        principalTable: "Room",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Schedule_Staff_TeacherId",
                        column: x => x.TeacherId,
                        principalTable: "Staff",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Rating",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Stars = table.Column<int>(type: "INTEGER", nullable: false),
                    Comment = table.Column<string>(type: "TEXT", nullable: true),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Rating", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Rating_Accounts_AccountId",
                        column: x => x.AccountId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Rating_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Rating_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Rating_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Rating_Staff_StaffId",
                        column: x => x.StaffId,
                        principalTable: "Staff",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Rating_Student_StudentId",
                        column: x => x.StudentId,
                        principalTable: "Student",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "Response",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    QuestionId = table.Column<long>(type: "INTEGER", nullable: false),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: false),
                    ResponseString = table.Column<string>(type: "TEXT", nullable: true),
                    ResponseBool = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Response", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Response_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Response_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Response_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Response_QcmQuestion_QuestionId",
                        column: x => x.QuestionId,
                        principalTable: "QcmQuestion",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Response_Student_StudentId",
                        column: x => x.StudentId,
                        principalTable: "Student",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "Payments",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BankAccountId = table.Column<long>(type: "INTEGER", nullable: true),
                    PaycheckId = table.Column<long>(type: "INTEGER", nullable: true),
                    ItemId = table.Column<long>(type: "INTEGER", nullable: true),
                    OrderId = table.Column<long>(type: "INTEGER", nullable: true),
                    OwnerId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    IsPaidBy = table.Column<string>(type: "TEXT", nullable: true),
                    State = table.Column<string>(type: "TEXT", nullable: false),
                    PaidOn = table.Column<long>(type: "BIGINT", nullable: true),
                    RefundedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    Method = table.Column<string>(type: "TEXT", nullable: false),
                    AmountId = table.Column<long>(type: "INTEGER", nullable: true),
                    StripeDetails_PaymentIntentId = table.Column<string>(type: "TEXT", nullable: true),
                    StripeDetails_CustomerId = table.Column<string>(type: "TEXT", nullable: true),
                    StripeDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    PayPalDetails_InvoiceId = table.Column<string>(type: "TEXT", nullable: true),
                    PayPalDetails_CustomerId = table.Column<string>(type: "TEXT", nullable: true),
                    PayPalDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    BankDetails_Name = table.Column<string>(type: "TEXT", nullable: true),
                    BankDetails_Number = table.Column<string>(type: "TEXT", nullable: true),
                    BankDetails_Description = table.Column<string>(type: "TEXT", nullable: true),
                    BankDetails_Id = table.Column<long>(type: "INTEGER", nullable: true),
                    Amount = table.Column<double>(type: "REAL", precision: 18, scale: 4, nullable: false),
                    SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                    StaffId = table.Column<long>(type: "INTEGER", nullable: true),
                    StudentId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Payments", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Payments_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payments_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payments_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payments_Accounts_OwnerId",
                        column: x => x.OwnerId,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payments_BankAccount_BankAccountId",
                        column: x => x.BankAccountId,
                        principalTable: "BankAccount",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payments_InvoiceItem_ItemId",
                        column: x => x.ItemId,
                        principalTable: "InvoiceItem",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payments_Money_AmountId",
                        column: x => x.AmountId,
                        principalTable: "Money",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Payments_Paycheck_PaycheckId",
                        column: x => x.PaycheckId,
                        principalTable: "Paycheck",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "PaycheckSalaries",
                columns: table => new
                {
                    PaychecksId = table.Column<long>(type: "INTEGER", nullable: false),
                    SalariesId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PaycheckSalaries", x => new { x.PaychecksId, x.SalariesId });
                    table.ForeignKey(
                        name: "FK_PaycheckSalaries_Paycheck_PaychecksId",
                        column: x => x.PaychecksId,
                        principalTable: "Paycheck",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PaycheckSalaries_Salary_SalariesId",
                        column: x => x.SalariesId,
                        principalTable: "Salary",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "QcmTest",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ScheduleId = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    IsAutomated = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QcmTest", x => x.Id);
                    table.ForeignKey(
                        name: "FK_QcmTest_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QcmTest_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QcmTest_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_QcmTest_Schedule_ScheduleId",
                        column: x => x.ScheduleId,
                        principalTable: "Schedule",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.InsertData(
                table: "Accounts",
                columns: new[] { "Id", "AccessFailedCount", "AddressId", "BiometricId", "ConcurrencyStamp", "CreatedBy", "CreatedOn", "DateOfBirth", "DeletedBy", "DeletedOn", "EditedBy", "EditedOn", "Email", "EmailConfirmed", "FirstName", "FolderId", "Gender", "HealthState", "LastName", "LockoutEnabled", "LockoutEnd", "MaritalStatus", "MembershipId", "Nationality", "NormalizedEmail", "NormalizedUserName", "Number", "ParentId", "PasswordHash", "PhoneNumber", "PhoneNumberConfirmed", "PhotoId", "PlaceOfBirth", "PreferenceId", "SecurityPinId", "SecurityStamp", "TwoFactorEnabled", "UserName" },
                columnTypes: new[] { "INTEGER", "INTEGER", "INTEGER", "INTEGER", "TEXT", "INTEGER", "BIGINT", "BIGINT", "INTEGER", "BIGINT", "INTEGER", "BIGINT", "TEXT", "INTEGER", "TEXT", "INTEGER", "TEXT", "TEXT", "TEXT", "INTEGER", "BIGINT", "TEXT", "INTEGER", "TEXT", "TEXT", "TEXT", "TEXT", "INTEGER", "TEXT", "TEXT", "INTEGER", "INTEGER", "TEXT", "INTEGER", "INTEGER", "TEXT", "INTEGER", "TEXT" },
                values: new object[] { 1L, 0, null, null, "c672fcba-54f2-492c-8bf5-d7bd0821bdb6", 1L, 0L, null, null, null, 1L, 0L, null, false, "Platform", null, "Male", "Default", null, false, null, "Default", null, null, null, null, null, null, null, null, false, null, null, null, null, null, false, null });

            migrationBuilder.CreateIndex(
                name: "IX_AcademicPreference_CreatedBy",
                table: "AcademicPreference",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AcademicPreference_DeletedBy",
                table: "AcademicPreference",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AcademicPreference_EditedBy",
                table: "AcademicPreference",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_AccountAccountBooksId",
                table: "AccountBook",
                column: "AccountAccountBooksId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_BankId",
                table: "AccountBook",
                column: "BankId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_CreatedBy",
                table: "AccountBook",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_DeletedBy",
                table: "AccountBook",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_DisabledBy",
                table: "AccountBook",
                column: "DisabledBy");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_EditedBy",
                table: "AccountBook",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_Number_OrganizationId",
                table: "AccountBook",
                columns: new[] { "Number", "OrganizationId" },
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_OrganizationId",
                table: "AccountBook",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountBook_ParentId",
                table: "AccountBook",
                column: "ParentId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountClaims_AccountId",
                table: "AccountClaims",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountClaims_UserId",
                table: "AccountClaims",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountLogins_AccountId",
                table: "AccountLogins",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountLogins_UserId",
                table: "AccountLogins",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountRoles_RoleId",
                table: "AccountRoles",
                column: "RoleId");

            migrationBuilder.CreateIndex(
                name: "EmailIndex",
                table: "Accounts",
                column: "NormalizedEmail");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_AddressId",
                table: "Accounts",
                column: "AddressId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_BiometricId",
                table: "Accounts",
                column: "BiometricId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_CreatedBy",
                table: "Accounts",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_DeletedBy",
                table: "Accounts",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_EditedBy",
                table: "Accounts",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_FolderId",
                table: "Accounts",
                column: "FolderId");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_MembershipId",
                table: "Accounts",
                column: "MembershipId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_Number",
                table: "Accounts",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_ParentId",
                table: "Accounts",
                column: "ParentId");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_PhotoId",
                table: "Accounts",
                column: "PhotoId");

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_PreferenceId",
                table: "Accounts",
                column: "PreferenceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Accounts_SecurityPinId",
                table: "Accounts",
                column: "SecurityPinId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "UserNameIndex",
                table: "Accounts",
                column: "NormalizedUserName",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Activity_CreatedBy",
                table: "Activity",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Activity_DeletedBy",
                table: "Activity",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Activity_EditedBy",
                table: "Activity",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Activity_ExaminationReportModelId",
                table: "Activity",
                column: "ExaminationReportModelId");

            migrationBuilder.CreateIndex(
                name: "IX_Activity_SchoolId",
                table: "Activity",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_ActivityDiscipline_DisciplinesId",
                table: "ActivityDiscipline",
                column: "DisciplinesId");

            migrationBuilder.CreateIndex(
                name: "IX_ActivityRoom_RoomsId",
                table: "ActivityRoom",
                column: "RoomsId");

            migrationBuilder.CreateIndex(
                name: "IX_ActivityStaff_StaffsId",
                table: "ActivityStaff",
                column: "StaffsId");

            migrationBuilder.CreateIndex(
                name: "IX_Address_CreatedBy",
                table: "Address",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Address_DeletedBy",
                table: "Address",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Address_EditedBy",
                table: "Address",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Address_SocialLinksId",
                table: "Address",
                column: "SocialLinksId",
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Address_ZoneId",
                table: "Address",
                column: "ZoneId",
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_CampaignId",
                table: "Admission",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_CreatedBy",
                table: "Admission",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_CvId",
                table: "Admission",
                column: "CvId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Admission_DeletedBy",
                table: "Admission",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_EditedBy",
                table: "Admission",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_EducationId",
                table: "Admission",
                column: "EducationId");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_GroupId",
                table: "Admission",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_Number",
                table: "Admission",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_PhotoId",
                table: "Admission",
                column: "PhotoId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Admission_StudentId",
                table: "Admission",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_Approval_ApprovedBy",
                table: "Approval",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Approval_ApproverId",
                table: "Approval",
                column: "ApproverId");

            migrationBuilder.CreateIndex(
                name: "IX_Approval_CreatedBy",
                table: "Approval",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Approval_DeletedBy",
                table: "Approval",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Approval_EditedBy",
                table: "Approval",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Approval_OperationId_ApproverId_ExpiresOn",
                table: "Approval",
                columns: new[] { "OperationId", "ApproverId", "ExpiresOn" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Approval_StaffId",
                table: "Approval",
                column: "StaffId");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_CreatedBy",
                table: "Assiduity",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_DeletedBy",
                table: "Assiduity",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_EditedBy",
                table: "Assiduity",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_ScheduleId",
                table: "Assiduity",
                column: "ScheduleId");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_AccountId",
                table: "Assiduity",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_StaffId",
                table: "Assiduity",
                column: "StaffId");

            migrationBuilder.CreateIndex(
                name: "IX_AuditTrail_AccountId",
                table: "AuditTrail",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_AuditTrail_CreatedBy",
                table: "AuditTrail",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AuditTrail_DeletedBy",
                table: "AuditTrail",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AuditTrail_EditedBy",
                table: "AuditTrail",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AuditTrail_OperationId",
                table: "AuditTrail",
                column: "OperationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_AuditTrail_OrganizationId",
                table: "AuditTrail",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_AuditTrail_SchoolId",
                table: "AuditTrail",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_AuthPreference_CreatedBy",
                table: "AuthPreference",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AuthPreference_DeletedBy",
                table: "AuthPreference",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AuthPreference_EditedBy",
                table: "AuthPreference",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Availability_CreatedBy",
                table: "Availability",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Availability_DeletedBy",
                table: "Availability",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Availability_EditedBy",
                table: "Availability",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Availability_StudentId",
                table: "Availability",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJob_BackupPolicyId",
                table: "BackgroundJob",
                column: "BackupPolicyId");

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJob_CreatedBy",
                table: "BackgroundJob",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJob_CultureId",
                table: "BackgroundJob",
                column: "CultureId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJob_DeletedBy",
                table: "BackgroundJob",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJob_EditedBy",
                table: "BackgroundJob",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJob_Number",
                table: "BackgroundJob",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJob_PreviousBackgroundJobId",
                table: "BackgroundJob",
                column: "PreviousBackgroundJobId");

            migrationBuilder.CreateIndex(
                name: "IX_BackupPolicy_CreatedBy",
                table: "BackupPolicy",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackupPolicy_DeletedBy",
                table: "BackupPolicy",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackupPolicy_EditedBy",
                table: "BackupPolicy",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankAccount_ApprobationId",
                table: "BankAccount",
                column: "ApprobationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BankAccount_CreatedBy",
                table: "BankAccount",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankAccount_DeletedBy",
                table: "BankAccount",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankAccount_EditedBy",
                table: "BankAccount",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankTransfer_CreatedBy",
                table: "BankTransfer",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankTransfer_DeletedBy",
                table: "BankTransfer",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankTransfer_EditedBy",
                table: "BankTransfer",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankTransfer_OperationId",
                table: "BankTransfer",
                column: "OperationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BankTransfer_SourceId",
                table: "BankTransfer",
                column: "SourceId");

            migrationBuilder.CreateIndex(
                name: "IX_BankTransfer_TargetId",
                table: "BankTransfer",
                column: "TargetId");

            migrationBuilder.CreateIndex(
                name: "IX_BankTransferItems_TransfersId",
                table: "BankTransferItems",
                column: "TransfersId");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPlan_CampaignId",
                table: "BillingPlan",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPlan_CreatedBy",
                table: "BillingPlan",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPlan_DeletedBy",
                table: "BillingPlan",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPlan_EditedBy",
                table: "BillingPlan",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPlan_Number",
                table: "BillingPlan",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPreference_CreatedBy",
                table: "BillingPreference",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPreference_DeletedBy",
                table: "BillingPreference",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPreference_EditedBy",
                table: "BillingPreference",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_CreatedBy",
                table: "BiometricInfo",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_DeletedBy",
                table: "BiometricInfo",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_EditedBy",
                table: "BiometricInfo",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_FaceId",
                table: "BiometricInfo",
                column: "FaceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_FingerPrintLeftId",
                table: "BiometricInfo",
                column: "FingerPrintLeftId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_FingerPrintRightId",
                table: "BiometricInfo",
                column: "FingerPrintRightId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_FingerPrintThumbsId",
                table: "BiometricInfo",
                column: "FingerPrintThumbsId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_NationalIdRectoId",
                table: "BiometricInfo",
                column: "NationalIdRectoId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_NationalIdVersoId",
                table: "BiometricInfo",
                column: "NationalIdVersoId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_PassportRectoId",
                table: "BiometricInfo",
                column: "PassportRectoId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BiometricInfo_PassportVersoId",
                table: "BiometricInfo",
                column: "PassportVersoId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Building_AddressId",
                table: "Building",
                column: "AddressId");

            migrationBuilder.CreateIndex(
                name: "IX_Building_AvailabilityId",
                table: "Building",
                column: "AvailabilityId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Building_CreatedBy",
                table: "Building",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Building_DeletedBy",
                table: "Building",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Building_EditedBy",
                table: "Building",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Building_SchoolId_Number",
                table: "Building",
                columns: new[] { "SchoolId", "Number" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Campaign_CreatedBy",
                table: "Campaign",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Campaign_DeletedBy",
                table: "Campaign",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Campaign_EditedBy",
                table: "Campaign",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Campaign_OrganizationId",
                table: "Campaign",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Campaign_SchoolId",
                table: "Campaign",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_Campaign_SectionId",
                table: "Campaign",
                column: "SectionId");

            migrationBuilder.CreateIndex(
                name: "IX_Chapter_CreatedBy",
                table: "Chapter",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chapter_DeletedBy",
                table: "Chapter",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chapter_EditedBy",
                table: "Chapter",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chapter_LessonId",
                table: "Chapter",
                column: "LessonId");

            migrationBuilder.CreateIndex(
                name: "IX_Chat_AccountId",
                table: "Chat",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Chat_CreatedBy",
                table: "Chat",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chat_DeletedBy",
                table: "Chat",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chat_EditedBy",
                table: "Chat",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chat_MembershipId",
                table: "Chat",
                column: "MembershipId");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_ActivityId",
                table: "Classes",
                column: "ActivityId");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_CampaignId",
                table: "Classes",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_CreatedBy",
                table: "Classes",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_DeletedBy",
                table: "Classes",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_DisciplineId",
                table: "Classes",
                column: "DisciplineId");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_EditedBy",
                table: "Classes",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_GroupId",
                table: "Classes",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_TermId",
                table: "Classes",
                column: "TermId");

            migrationBuilder.CreateIndex(
                name: "IX_Comment_AccountId",
                table: "Comment",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Comment_CreatedBy",
                table: "Comment",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Comment_DeletedBy",
                table: "Comment",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Comment_EditedBy",
                table: "Comment",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Comment_PostId",
                table: "Comment",
                column: "PostId");

            migrationBuilder.CreateIndex(
                name: "IX_ConfigItem_CreatedBy",
                table: "ConfigItem",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_ConfigItem_DeletedBy",
                table: "ConfigItem",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_ConfigItem_EditedBy",
                table: "ConfigItem",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Coordinate_CreatedBy",
                table: "Coordinate",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Coordinate_DeletedBy",
                table: "Coordinate",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Coordinate_EditedBy",
                table: "Coordinate",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Coordinate_PolygonId",
                table: "Coordinate",
                column: "PolygonId");

            migrationBuilder.CreateIndex(
                name: "IX_Coordinate_PreviousId",
                table: "Coordinate",
                column: "PreviousId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Course_CreatedBy",
                table: "Course",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Course_DeletedBy",
                table: "Course",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Course_DisciplineId",
                table: "Course",
                column: "DisciplineId");

            migrationBuilder.CreateIndex(
                name: "IX_Course_EditedBy",
                table: "Course",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Course_GroupId",
                table: "Course",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_CourseEnrollment_EnrollmentsId",
                table: "CourseEnrollment",
                column: "EnrollmentsId");

            migrationBuilder.CreateIndex(
                name: "IX_CulturePreference_CreatedBy",
                table: "CulturePreference",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_CulturePreference_DeletedBy",
                table: "CulturePreference",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_CulturePreference_EditedBy",
                table: "CulturePreference",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Dashboard_CreatedBy",
                table: "Dashboard",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Dashboard_DeletedBy",
                table: "Dashboard",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Dashboard_EditedBy",
                table: "Dashboard",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Dashboard_OwnerId",
                table: "Dashboard",
                column: "OwnerId");

            migrationBuilder.CreateIndex(
                name: "IX_DateSpan_CreatedBy",
                table: "DateSpan",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DateSpan_DeletedBy",
                table: "DateSpan",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DateSpan_EditedBy",
                table: "DateSpan",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DateSpan_OrganizationId",
                table: "DateSpan",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_DateSpan_RRuleId",
                table: "DateSpan",
                column: "RRuleId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_DateSpan_SchoolId",
                table: "DateSpan",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_DbObject_MethodGenericArgumentsId",
                table: "DbObject",
                column: "MethodGenericArgumentsId");

            migrationBuilder.CreateIndex(
                name: "IX_DbObject_MethodParametersId",
                table: "DbObject",
                column: "MethodParametersId");

            migrationBuilder.CreateIndex(
                name: "IX_DbObject_OperationId",
                table: "DbObject",
                column: "OperationId");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryBatch_CreatedBy",
                table: "DeliveryBatch",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryBatch_DeletedBy",
                table: "DeliveryBatch",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryBatch_EditedBy",
                table: "DeliveryBatch",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryBatch_ErrorId",
                table: "DeliveryBatch",
                column: "ErrorId");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_AccountId",
                table: "DeliveryItem",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_BackgroundJobId",
                table: "DeliveryItem",
                column: "BackgroundJobId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_CreatedBy",
                table: "DeliveryItem",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_DeletedBy",
                table: "DeliveryItem",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_DeliveryBatchId",
                table: "DeliveryItem",
                column: "DeliveryBatchId");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_EditedBy",
                table: "DeliveryItem",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_OrganizationId",
                table: "DeliveryItem",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryItem_SchoolId",
                table: "DeliveryItem",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_Discipline_CreatedBy",
                table: "Discipline",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Discipline_DeletedBy",
                table: "Discipline",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Discipline_EditedBy",
                table: "Discipline",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Discipline_ExaminationReportModelId",
                table: "Discipline",
                column: "ExaminationReportModelId");

            migrationBuilder.CreateIndex(
                name: "IX_Discipline_ScheduleOptionId",
                table: "Discipline",
                column: "ScheduleOptionId");

            migrationBuilder.CreateIndex(
                name: "IX_DisciplineSpecialists_SpecialistsId",
                table: "DisciplineSpecialists",
                column: "SpecialistsId");

            migrationBuilder.CreateIndex(
                name: "IX_Discount_AmountId",
                table: "Discount",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Discount_CreatedBy",
                table: "Discount",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Discount_DeletedBy",
                table: "Discount",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Discount_DiscountedAmountId",
                table: "Discount",
                column: "DiscountedAmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Discount_EditedBy",
                table: "Discount",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Discount_Number",
                table: "Discount",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_DiscountPricing_PricingsId",
                table: "DiscountPricing",
                column: "PricingsId");

            migrationBuilder.CreateIndex(
                name: "IX_Draft_CreatedBy",
                table: "Draft",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Draft_DeletedBy",
                table: "Draft",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Draft_EditedBy",
                table: "Draft",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Draft_OrganizationId",
                table: "Draft",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Education_AccountId",
                table: "Education",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Education_CreatedBy",
                table: "Education",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Education_DeletedBy",
                table: "Education",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Education_EditedBy",
                table: "Education",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EducationSystem_CreatedBy",
                table: "EducationSystem",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EducationSystem_DeletedBy",
                table: "EducationSystem",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EducationSystem_EditedBy",
                table: "EducationSystem",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EducationSystem_EnrollmentId",
                table: "EducationSystem",
                column: "EnrollmentId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_EducationSystem_GradingSystemId",
                table: "EducationSystem",
                column: "GradingSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_EducationSystem_SchoolId_Number",
                table: "EducationSystem",
                columns: new[] { "SchoolId", "Number" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_EduGroup_CreatedBy",
                table: "EduGroup",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EduGroup_DeletedBy",
                table: "EduGroup",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EduGroup_EditedBy",
                table: "EduGroup",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EduGroup_EducationId",
                table: "EduGroup",
                column: "EducationId");

            migrationBuilder.CreateIndex(
                name: "IX_EduR_AdmissionId",
                table: "EduR",
                column: "AdmissionId");

            migrationBuilder.CreateIndex(
                name: "IX_EduR_CreatedBy",
                table: "EduR",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EduR_DeletedBy",
                table: "EduR",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EduR_EditedBy",
                table: "EduR",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailPreference_CreatedBy",
                table: "EmailPreference",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailPreference_DeletedBy",
                table: "EmailPreference",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailPreference_EditedBy",
                table: "EmailPreference",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailServiceProvider_CreatedBy",
                table: "EmailServiceProvider",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailServiceProvider_DeletedBy",
                table: "EmailServiceProvider",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailServiceProvider_EditedBy",
                table: "EmailServiceProvider",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailServiceProvider_OrganizationId",
                table: "EmailServiceProvider",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_EmailServiceProvider_SchoolId",
                table: "EmailServiceProvider",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_ApprovalId",
                table: "Enrollment",
                column: "ApprovalId");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_CampaignId",
                table: "Enrollment",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_CreatedBy",
                table: "Enrollment",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_DeletedBy",
                table: "Enrollment",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_EditedBy",
                table: "Enrollment",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_GroupId",
                table: "Enrollment",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_Number",
                table: "Enrollment",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_PlanId",
                table: "Enrollment",
                column: "PlanId");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollment_StudentId",
                table: "Enrollment",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_EnrollmentSetting_CreatedBy",
                table: "EnrollmentSetting",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EnrollmentSetting_DeletedBy",
                table: "EnrollmentSetting",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EnrollmentSetting_EditedBy",
                table: "EnrollmentSetting",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntityAttribute_AccountAttributesId",
                table: "EntityAttribute",
                column: "AccountAttributesId");

            migrationBuilder.CreateIndex(
                name: "IX_EntityAttribute_CreatedBy",
                table: "EntityAttribute",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntityAttribute_DeletedBy",
                table: "EntityAttribute",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntityAttribute_EditedBy",
                table: "EntityAttribute",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntranceRule_CreatedBy",
                table: "EntranceRule",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntranceRule_DeletedBy",
                table: "EntranceRule",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntranceRule_EditedBy",
                table: "EntranceRule",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntranceRule_GroupId",
                table: "EntranceRule",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Examination_CreatedBy",
                table: "Examination",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Examination_DeletedBy",
                table: "Examination",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Examination_EditedBy",
                table: "Examination",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Examination_ReportModelId",
                table: "Examination",
                column: "ReportModelId");

            migrationBuilder.CreateIndex(
                name: "IX_ExaminationReportModel_CreatedBy",
                table: "ExaminationReportModel",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_ExaminationReportModel_DeletedBy",
                table: "ExaminationReportModel",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_ExaminationReportModel_EditedBy",
                table: "ExaminationReportModel",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_ExaminationReportModel_TermId",
                table: "ExaminationReportModel",
                column: "TermId");

            migrationBuilder.CreateIndex(
                name: "IX_FeedBack_AccountId",
                table: "FeedBack",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_FeedBack_AccountId1",
                table: "FeedBack",
                column: "AccountId1");

            migrationBuilder.CreateIndex(
                name: "IX_FeedBack_CreatedBy",
                table: "FeedBack",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FeedBack_DeletedBy",
                table: "FeedBack",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FeedBack_EditedBy",
                table: "FeedBack",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_AccountId",
                table: "FileEntry",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_CreatedBy",
                table: "FileEntry",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_DeletedBy",
                table: "FileEntry",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_EditedBy",
                table: "FileEntry",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_EducationId",
                table: "FileEntry",
                column: "EducationId");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_EduGroupId",
                table: "FileEntry",
                column: "EduGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_LessonId",
                table: "FileEntry",
                column: "LessonId");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_Number",
                table: "FileEntry",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_ParentId",
                table: "FileEntry",
                column: "ParentId");

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_QuestionSetIllustration",
                table: "FileEntry",
                column: "QuestionSetIllustration",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_FileEntry_StudentId",
                table: "FileEntry",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_FinancialYear_CreatedBy",
                table: "FinancialYear",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FinancialYear_DeletedBy",
                table: "FinancialYear",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FinancialYear_EditedBy",
                table: "FinancialYear",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Graders_GradingId",
                table: "Graders",
                column: "GradingId");

            migrationBuilder.CreateIndex(
                name: "IX_GradeScale_CreatedBy",
                table: "GradeScale",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GradeScale_DeletedBy",
                table: "GradeScale",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GradeScale_EditedBy",
                table: "GradeScale",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GradeScale_Number",
                table: "GradeScale",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_GradeScaleGradingSystem_ScalesId",
                table: "GradeScaleGradingSystem",
                column: "ScalesId");

            migrationBuilder.CreateIndex(
                name: "IX_GradingSystem_CreatedBy",
                table: "GradingSystem",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GradingSystem_DeletedBy",
                table: "GradingSystem",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GradingSystem_EditedBy",
                table: "GradingSystem",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GradingSystem_Number",
                table: "GradingSystem",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Group_AvailabilityId",
                table: "Group",
                column: "AvailabilityId");

            migrationBuilder.CreateIndex(
                name: "IX_Group_CreatedBy",
                table: "Group",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Group_DeletedBy",
                table: "Group",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Group_EditedBy",
                table: "Group",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Group_Number_TrackId",
                table: "Group",
                columns: new[] { "Number", "TrackId" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Group_PreviewGroupId",
                table: "Group",
                column: "PreviewGroupId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Group_SectionId",
                table: "Group",
                column: "SectionId");

            migrationBuilder.CreateIndex(
                name: "IX_Group_TrackId",
                table: "Group",
                column: "TrackId");

            migrationBuilder.CreateIndex(
                name: "IX_GroupActivity_ActivityId",
                table: "GroupActivity",
                column: "ActivityId");

            migrationBuilder.CreateIndex(
                name: "IX_GroupActivity_CreatedBy",
                table: "GroupActivity",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupActivity_DeletedBy",
                table: "GroupActivity",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupActivity_EditedBy",
                table: "GroupActivity",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupActivity_GroupId",
                table: "GroupActivity",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_GroupPaymentPlan_CreatedBy",
                table: "GroupPaymentPlan",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupPaymentPlan_DeletedBy",
                table: "GroupPaymentPlan",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupPaymentPlan_EditedBy",
                table: "GroupPaymentPlan",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupPaymentPlan_GroupId",
                table: "GroupPaymentPlan",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_GroupPaymentPlan_PaymentPlanId",
                table: "GroupPaymentPlan",
                column: "PaymentPlanId");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_AccountId",
                table: "IdentityGroup",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_CreatedBy",
                table: "IdentityGroup",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_DeletedBy",
                table: "IdentityGroup",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_EditedBy",
                table: "IdentityGroup",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_GroupId",
                table: "IdentityGroup",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_IdentityGroupId",
                table: "IdentityGroup",
                column: "IdentityGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_Number",
                table: "IdentityGroup",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_SchoolId",
                table: "IdentityGroup",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_TrackId",
                table: "IdentityGroup",
                column: "TrackId");

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_AccountBookId",
                table: "Invoice",
                column: "AccountBookId");

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_AmountId",
                table: "Invoice",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_CreatedBy",
                table: "Invoice",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_DeletedBy",
                table: "Invoice",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_EditedBy",
                table: "Invoice",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_Number",
                table: "Invoice",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_ParentId",
                table: "Invoice",
                column: "ParentId");

            migrationBuilder.CreateIndex(
                name: "IX_Invoice_PaymentPlanId",
                table: "Invoice",
                column: "PaymentPlanId");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_AmountId",
                table: "InvoiceItem",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_CreatedBy",
                table: "InvoiceItem",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_DeletedBy",
                table: "InvoiceItem",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_DiscountId",
                table: "InvoiceItem",
                column: "DiscountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_EditedBy",
                table: "InvoiceItem",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_Number",
                table: "InvoiceItem",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_PlanId",
                table: "InvoiceItem",
                column: "PlanId");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_StudentId",
                table: "InvoiceItem",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItem_UnitCostId",
                table: "InvoiceItem",
                column: "UnitCostId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceLine_AmountId",
                table: "InvoiceLine",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceLine_CreatedBy",
                table: "InvoiceLine",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceLine_DeletedBy",
                table: "InvoiceLine",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceLine_EditedBy",
                table: "InvoiceLine",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceLine_InvoiceId",
                table: "InvoiceLine",
                column: "InvoiceId");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceLine_Number",
                table: "InvoiceLine",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceLine_UnitCostId",
                table: "InvoiceLine",
                column: "UnitCostId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_JobAgent_CreatedBy",
                table: "JobAgent",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_JobAgent_DeletedBy",
                table: "JobAgent",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_JobAgent_EditedBy",
                table: "JobAgent",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_JobPosition_AddressId",
                table: "JobPosition",
                column: "AddressId");

            migrationBuilder.CreateIndex(
                name: "IX_JobPosition_CreatedBy",
                table: "JobPosition",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_JobPosition_DeletedBy",
                table: "JobPosition",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_JobPosition_EditedBy",
                table: "JobPosition",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_JobPosition_StaffId",
                table: "JobPosition",
                column: "StaffId");

            migrationBuilder.CreateIndex(
                name: "IX_LegalProfile_ApprovalId",
                table: "LegalProfile",
                column: "ApprovalId");

            migrationBuilder.CreateIndex(
                name: "IX_LegalProfile_CreatedBy",
                table: "LegalProfile",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_LegalProfile_DeletedBy",
                table: "LegalProfile",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_LegalProfile_EditedBy",
                table: "LegalProfile",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_LegalProfile_FolderId",
                table: "LegalProfile",
                column: "FolderId");

            migrationBuilder.CreateIndex(
                name: "IX_Lesson_CampaignId",
                table: "Lesson",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_Lesson_CreatedBy",
                table: "Lesson",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Lesson_DeletedBy",
                table: "Lesson",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Lesson_DisciplineId",
                table: "Lesson",
                column: "DisciplineId");

            migrationBuilder.CreateIndex(
                name: "IX_Lesson_EditedBy",
                table: "Lesson",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_LessonQcmQuestion_LessonsId",
                table: "LessonQcmQuestion",
                column: "LessonsId");

            migrationBuilder.CreateIndex(
                name: "IX_Like_AccountId",
                table: "Like",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Like_CreatedBy",
                table: "Like",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Like_DeletedBy",
                table: "Like",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Like_EditedBy",
                table: "Like",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Like_PostId",
                table: "Like",
                column: "PostId");

            migrationBuilder.CreateIndex(
                name: "IX_Mark_CreatedBy",
                table: "Mark",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Mark_DeletedBy",
                table: "Mark",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Mark_EditedBy",
                table: "Mark",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Mark_NotificationId",
                table: "Mark",
                column: "NotificationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Mark_ScheduleId",
                table: "Mark",
                column: "ScheduleId");

            migrationBuilder.CreateIndex(
                name: "IX_Mark_StudentId",
                table: "Mark",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_Mark_StaffId",
                table: "Mark",
                column: "StaffId");

            migrationBuilder.CreateIndex(
                name: "IX_Membership_CreatedBy",
                table: "Membership",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Membership_DeletedBy",
                table: "Membership",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Membership_EditedBy",
                table: "Membership",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Membership_Entity_Action_EntityId",
                table: "Membership",
                columns: new[] { "Entity", "Action", "EntityId" });

            migrationBuilder.CreateIndex(
                name: "IX_MembershipSubGroups_SubId",
                table: "MembershipSubGroups",
                column: "SubId");

            migrationBuilder.CreateIndex(
                name: "IX_Message_AccountId",
                table: "Message",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Message_AccountId1",
                table: "Message",
                column: "AccountId1");

            migrationBuilder.CreateIndex(
                name: "IX_Message_ChatId",
                table: "Message",
                column: "ChatId");

            migrationBuilder.CreateIndex(
                name: "IX_Message_CreatedBy",
                table: "Message",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Message_DeletedBy",
                table: "Message",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Message_EditedBy",
                table: "Message",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Message_FileId",
                table: "Message",
                column: "FileId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Message_OwnerId",
                table: "Message",
                column: "OwnerId");

            migrationBuilder.CreateIndex(
                name: "IX_Message_ParentMessageId",
                table: "Message",
                column: "ParentMessageId");

            migrationBuilder.CreateIndex(
                name: "IX_Money_CreatedBy",
                table: "Money",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Money_DeletedBy",
                table: "Money",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Money_EditedBy",
                table: "Money",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Notification_AccountId",
                table: "Notification",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Notification_CreatedBy",
                table: "Notification",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Notification_DeletedBy",
                table: "Notification",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Notification_EditedBy",
                table: "Notification",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Notification_OperationId",
                table: "Notification",
                column: "OperationId");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationPreference_CreatedBy",
                table: "NotificationPreference",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationPreference_DeletedBy",
                table: "NotificationPreference",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationPreference_EditedBy",
                table: "NotificationPreference",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Operation_AmountId",
                table: "Operation",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Operation_BackgroundJobId",
                table: "Operation",
                column: "BackgroundJobId");

            migrationBuilder.CreateIndex(
                name: "IX_Operation_CreatedBy",
                table: "Operation",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Operation_DeletedBy",
                table: "Operation",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Operation_EditedBy",
                table: "Operation",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Operation_ErrorId",
                table: "Operation",
                column: "ErrorId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Operation_NotificationPreferenceId",
                table: "Operation",
                column: "NotificationPreferenceId");

            migrationBuilder.CreateIndex(
                name: "IX_Operation_PaymentId",
                table: "Operation",
                column: "PaymentId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Operation_RunnerEntryId",
                table: "Operation",
                column: "RunnerEntryId");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_AccountBookId",
                table: "Organization",
                column: "AccountBookId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Organization_AddressId",
                table: "Organization",
                column: "AddressId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Organization_CreatedBy",
                table: "Organization",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_DeletedBy",
                table: "Organization",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_EditedBy",
                table: "Organization",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_FolderId",
                table: "Organization",
                column: "FolderId");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_LegalProfileId",
                table: "Organization",
                column: "LegalProfileId");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_LogoId",
                table: "Organization",
                column: "LogoId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Organization_MembershipId",
                table: "Organization",
                column: "MembershipId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Organization_ParentId_Name",
                table: "Organization",
                columns: new[] { "ParentId", "Name" },
                unique: true,
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_PrincipalId",
                table: "Organization",
                column: "PrincipalId");

            migrationBuilder.CreateIndex(
                name: "IX_Organization_SettingId",
                table: "Organization",
                column: "SettingId");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationSetting_CreatedBy",
                table: "OrganizationSetting",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationSetting_CultureId",
                table: "OrganizationSetting",
                column: "CultureId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationSetting_DeletedBy",
                table: "OrganizationSetting",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationSetting_EditedBy",
                table: "OrganizationSetting",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Owner_AccountId",
                table: "Owner",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Owner_CreatedBy",
                table: "Owner",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Owner_DeletedBy",
                table: "Owner",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Owner_EditedBy",
                table: "Owner",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Owner_OrganizationId_AccountId",
                table: "Owner",
                columns: new[] { "OrganizationId", "AccountId" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Paycheck_CreatedBy",
                table: "Paycheck",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Paycheck_DeletedBy",
                table: "Paycheck",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Paycheck_EditedBy",
                table: "Paycheck",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Paycheck_PaymentId",
                table: "Paycheck",
                column: "PaymentId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Paycheck_StaffId",
                table: "Paycheck",
                column: "StaffId");

            migrationBuilder.CreateIndex(
                name: "IX_Paycheck_TotalId",
                table: "Paycheck",
                column: "TotalId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_PaycheckSalaries_SalariesId",
                table: "PaycheckSalaries",
                column: "SalariesId");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_AccountBookId",
                table: "Payment",
                column: "AccountBookId");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_AmountId",
                table: "Payment",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Payment_CreatedBy",
                table: "Payment",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_DeletedBy",
                table: "Payment",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_EditedBy",
                table: "Payment",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_InvoiceId",
                table: "Payment",
                column: "InvoiceId");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_Number",
                table: "Payment",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Payment_UnitCostId",
                table: "Payment",
                column: "UnitCostId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlan_CampaignId",
                table: "PaymentPlan",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlan_CreatedBy",
                table: "PaymentPlan",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlan_DeletedBy",
                table: "PaymentPlan",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlan_EditedBy",
                table: "PaymentPlan",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlan_Number",
                table: "PaymentPlan",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlan_RRuleId",
                table: "PaymentPlan",
                column: "RRuleId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlanSubscription_AccountBookId",
                table: "PaymentPlanSubscription",
                column: "AccountBookId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlanSubscription_CreatedBy",
                table: "PaymentPlanSubscription",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlanSubscription_DeletedBy",
                table: "PaymentPlanSubscription",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlanSubscription_EditedBy",
                table: "PaymentPlanSubscription",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlanSubscription_PaymentPlanId",
                table: "PaymentPlanSubscription",
                column: "PaymentPlanId");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_AmountId",
                table: "Payments",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Payments_BankAccountId",
                table: "Payments",
                column: "BankAccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_CreatedBy",
                table: "Payments",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_DeletedBy",
                table: "Payments",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_EditedBy",
                table: "Payments",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_ItemId",
                table: "Payments",
                column: "ItemId");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_Number",
                table: "Payments",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_OwnerId",
                table: "Payments",
                column: "OwnerId");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_PaycheckId",
                table: "Payments",
                column: "PaycheckId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransfer_CreatedBy",
                table: "PaymentTransfer",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransfer_DeletedBy",
                table: "PaymentTransfer",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransfer_EditedBy",
                table: "PaymentTransfer",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransfer_OperationId",
                table: "PaymentTransfer",
                column: "OperationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransfer_SourceId",
                table: "PaymentTransfer",
                column: "SourceId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransfer_TargetId",
                table: "PaymentTransfer",
                column: "TargetId");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentTransferItems_TransfersId",
                table: "PaymentTransferItems",
                column: "TransfersId");

            migrationBuilder.CreateIndex(
                name: "IX_Permission_CreatedBy",
                table: "Permission",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Permission_DeletedBy",
                table: "Permission",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Permission_EditedBy",
                table: "Permission",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Permission_GrantorId_Entity_EntityId_Action",
                table: "Permission",
                columns: new[] { "GrantorId", "Entity", "EntityId", "Action" },
                unique: true,
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Permission_GrantorId_MembershipId_Entity_EntityId_Action",
                table: "Permission",
                columns: new[] { "GrantorId", "MembershipId", "Entity", "EntityId", "Action" },
                unique: true,
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Permission_MembershipId",
                table: "Permission",
                column: "MembershipId");

            migrationBuilder.CreateIndex(
                name: "IX_Polygon_CreatedBy",
                table: "Polygon",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Polygon_DeletedBy",
                table: "Polygon",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Polygon_EditedBy",
                table: "Polygon",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Polygon_ImageId",
                table: "Polygon",
                column: "ImageId");

            migrationBuilder.CreateIndex(
                name: "IX_Post_AccountId",
                table: "Post",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Post_CreatedBy",
                table: "Post",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Post_DeletedBy",
                table: "Post",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Post_DocumentId",
                table: "Post",
                column: "DocumentId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Post_EditedBy",
                table: "Post",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_AuthId",
                table: "Preferences",
                column: "AuthId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_BillingId",
                table: "Preferences",
                column: "BillingId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_CreatedBy",
                table: "Preferences",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_CultureId",
                table: "Preferences",
                column: "CultureId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_DeletedBy",
                table: "Preferences",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_EditedBy",
                table: "Preferences",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_EmailPreferenceId",
                table: "Preferences",
                column: "EmailPreferenceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_NotificationId",
                table: "Preferences",
                column: "NotificationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Pricing_AmountId",
                table: "Pricing",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Pricing_CreatedBy",
                table: "Pricing",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Pricing_DeletedBy",
                table: "Pricing",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Pricing_EditedBy",
                table: "Pricing",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Pricing_Number",
                table: "Pricing",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_PricingAttribute_CreatedBy",
                table: "PricingAttribute",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PricingAttribute_DeletedBy",
                table: "PricingAttribute",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PricingAttribute_EditedBy",
                table: "PricingAttribute",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PricingAttribute_PricingId",
                table: "PricingAttribute",
                column: "PricingId");

            migrationBuilder.CreateIndex(
                name: "IX_PricingLimit_CreatedBy",
                table: "PricingLimit",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PricingLimit_DeletedBy",
                table: "PricingLimit",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PricingLimit_EditedBy",
                table: "PricingLimit",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_PricingLimit_PricingId",
                table: "PricingLimit",
                column: "PricingId");

            migrationBuilder.CreateIndex(
                name: "IX_ProceedingStep_CreatedBy",
                table: "ProceedingStep",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_ProceedingStep_DeletedBy",
                table: "ProceedingStep",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_ProceedingStep_EditedBy",
                table: "ProceedingStep",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Program_ApprovalId",
                table: "Program",
                column: "ApprovalId");

            migrationBuilder.CreateIndex(
                name: "IX_Program_CreatedBy",
                table: "Program",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Program_DeletedBy",
                table: "Program",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Program_EditedBy",
                table: "Program",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Program_LogoId",
                table: "Program",
                column: "LogoId");

            migrationBuilder.CreateIndex(
                name: "IX_Program_OrganizationId_Name",
                table: "Program",
                columns: new[] { "OrganizationId", "Name" },
                unique: true,
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_QcmQuestion_CreatedBy",
                table: "QcmQuestion",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QcmQuestion_DeletedBy",
                table: "QcmQuestion",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QcmQuestion_DisciplineId",
                table: "QcmQuestion",
                column: "DisciplineId");

            migrationBuilder.CreateIndex(
                name: "IX_QcmQuestion_EditedBy",
                table: "QcmQuestion",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QcmQuestionQcmTest_QuestionsId",
                table: "QcmQuestionQcmTest",
                column: "QuestionsId");

            migrationBuilder.CreateIndex(
                name: "IX_QcmTest_CreatedBy",
                table: "QcmTest",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QcmTest_DeletedBy",
                table: "QcmTest",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QcmTest_EditedBy",
                table: "QcmTest",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QcmTest_ScheduleId",
                table: "QcmTest",
                column: "ScheduleId");

            migrationBuilder.CreateIndex(
                name: "IX_QuestionSet_CreatedBy",
                table: "QuestionSet",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QuestionSet_DeletedBy",
                table: "QuestionSet",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QuestionSet_EditedBy",
                table: "QuestionSet",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QuestionSet_QuestionId",
                table: "QuestionSet",
                column: "QuestionId");

            migrationBuilder.CreateIndex(
                name: "IX_QuestionSetResponse_SelectedSetsId",
                table: "QuestionSetResponse",
                column: "SelectedSetsId");

            migrationBuilder.CreateIndex(
                name: "IX_Rating_AccountId",
                table: "Rating",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Rating_CreatedBy",
                table: "Rating",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Rating_DeletedBy",
                table: "Rating",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Rating_EditedBy",
                table: "Rating",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Rating_StaffId",
                table: "Rating",
                column: "StaffId");

            migrationBuilder.CreateIndex(
                name: "IX_Rating_StudentId",
                table: "Rating",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_Response_CreatedBy",
                table: "Response",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Response_DeletedBy",
                table: "Response",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Response_EditedBy",
                table: "Response",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Response_QuestionId",
                table: "Response",
                column: "QuestionId");

            migrationBuilder.CreateIndex(
                name: "IX_Response_StudentId",
                table: "Response",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_RoleClaims_RoleId",
                table: "RoleClaims",
                column: "RoleId");

            migrationBuilder.CreateIndex(
                name: "RoleNameIndex",
                table: "Roles",
                column: "NormalizedName",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Room_AvailabilityId",
                table: "Room",
                column: "AvailabilityId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Room_BuildingId",
                table: "Room",
                column: "BuildingId");

            migrationBuilder.CreateIndex(
                name: "IX_Room_CreatedBy",
                table: "Room",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Room_DeletedBy",
                table: "Room",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Room_EditedBy",
                table: "Room",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RRule_AvailabilityId",
                table: "RRule",
                column: "AvailabilityId");

            migrationBuilder.CreateIndex(
                name: "IX_RRule_CreatedBy",
                table: "RRule",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RRule_DeletedBy",
                table: "RRule",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RRule_EditedBy",
                table: "RRule",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_CampaignId_ZoneId_EntityKind_Number",
                table: "RuleSetting",
                columns: new[] { "CampaignId", "ZoneId", "EntityKind", "Number" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_CreatedBy",
                table: "RuleSetting",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_DeletedBy",
                table: "RuleSetting",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_EditedBy",
                table: "RuleSetting",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_OrganizationId",
                table: "RuleSetting",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_ZoneId",
                table: "RuleSetting",
                column: "ZoneId");

            migrationBuilder.CreateIndex(
                name: "IX_Salary_AmountId",
                table: "Salary",
                column: "AmountId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Salary_CreatedBy",
                table: "Salary",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Salary_DeletedBy",
                table: "Salary",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Salary_DisciplineId",
                table: "Salary",
                column: "DisciplineId");

            migrationBuilder.CreateIndex(
                name: "IX_Salary_EditedBy",
                table: "Salary",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Salary_GroupId",
                table: "Salary",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_Salary_HourPayId",
                table: "Salary",
                column: "HourPayId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Salary_StaffId",
                table: "Salary",
                column: "StaffId");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_ActivityId",
                table: "Schedule",
                column: "ActivityId");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_ChatId",
                table: "Schedule",
                column: "ChatId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_CreatedBy",
                table: "Schedule",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_DeletedBy",
                table: "Schedule",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_DisciplineId",
                table: "Schedule",
                column: "DisciplineId");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_EditedBy",
                table: "Schedule",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_ExaminationId",
                table: "Schedule",
                column: "ExaminationId");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_FolderId",
                table: "Schedule",
                column: "FolderId");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_RoomId",
                table: "Schedule",
                column: "RoomId");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_RRuleId",
                table: "Schedule",
                column: "RRuleId");

            migrationBuilder.CreateIndex(
                name: "IX_Schedule_TeacherId",
                table: "Schedule",
                column: "TeacherId");

            migrationBuilder.CreateIndex(
                name: "IX_School_AccountId",
                table: "School",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_School_AddressId",
                table: "School",
                column: "AddressId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_School_CreatedBy",
                table: "School",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_School_DeletedBy",
                table: "School",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_School_EditedBy",
                table: "School",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_School_LogoId",
                table: "School",
                column: "LogoId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_School_OrganizationId",
                table: "School",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_School_SettingId",
                table: "School",
                column: "SettingId");

            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_AcademicId",
                table: "SchoolSetting",
                column: "AcademicId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_CreatedBy",
                table: "SchoolSetting",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_CultureId",
                table: "SchoolSetting",
                column: "CultureId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_DeletedBy",
                table: "SchoolSetting",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_EditedBy",
                table: "SchoolSetting",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Section_CreatedBy",
                table: "Section",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Section_DeletedBy",
                table: "Section",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Section_EditedBy",
                table: "Section",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Section_Number",
                table: "Section",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Section_OrganizationId_Name",
                table: "Section",
                columns: new[] { "OrganizationId", "Name" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Section_SchoolId",
                table: "Section",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_SecurityPin_CreatedBy",
                table: "SecurityPin",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SecurityPin_DeletedBy",
                table: "SecurityPin",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SecurityPin_EditedBy",
                table: "SecurityPin",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SocialLinks_CreatedBy",
                table: "SocialLinks",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SocialLinks_DeletedBy",
                table: "SocialLinks",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SocialLinks_EditedBy",
                table: "SocialLinks",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_AccountBookId",
                table: "Staff",
                column: "AccountBookId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Staff_AccountId",
                table: "Staff",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_ApprovalId",
                table: "Staff",
                column: "ApprovalId");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_AvailabilityId",
                table: "Staff",
                column: "AvailabilityId");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_CreatedBy",
                table: "Staff",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_DeletedBy",
                table: "Staff",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_EditedBy",
                table: "Staff",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_JobPositionId",
                table: "Staff",
                column: "JobPositionId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Staff_Number_OrganizationId",
                table: "Staff",
                columns: new[] { "Number", "OrganizationId" },
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_OrganizationId_AccountId",
                table: "Staff",
                columns: new[] { "OrganizationId", "AccountId" },
                unique: true,
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_SchoolId",
                table: "Staff",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_Staff_SupervisorId",
                table: "Staff",
                column: "SupervisorId");

            migrationBuilder.CreateIndex(
                name: "IX_Student_AccountBookId",
                table: "Student",
                column: "AccountBookId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Student_AccountId",
                table: "Student",
                column: "AccountId");

            migrationBuilder.CreateIndex(
                name: "IX_Student_ApprovalId",
                table: "Student",
                column: "ApprovalId");

            migrationBuilder.CreateIndex(
                name: "IX_Student_CreatedBy",
                table: "Student",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Student_DeletedBy",
                table: "Student",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Student_EditedBy",
                table: "Student",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Student_Number",
                table: "Student",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Student_SchoolId",
                table: "Student",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_Submission_AdmissionId",
                table: "Submission",
                column: "AdmissionId");

            migrationBuilder.CreateIndex(
                name: "IX_Submission_CreatedBy",
                table: "Submission",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Submission_DeletedBy",
                table: "Submission",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Submission_DocumentId",
                table: "Submission",
                column: "DocumentId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Submission_EditedBy",
                table: "Submission",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Submission_RuleId",
                table: "Submission",
                column: "RuleId");

            migrationBuilder.CreateIndex(
                name: "IX_Supervisors_SupervisorsId",
                table: "Supervisors",
                column: "SupervisorsId");

            migrationBuilder.CreateIndex(
                name: "IX_Team_CreatedBy",
                table: "Team",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Team_DeletedBy",
                table: "Team",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Team_EditedBy",
                table: "Team",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Team_MembershipId",
                table: "Team",
                column: "MembershipId");

            migrationBuilder.CreateIndex(
                name: "IX_Team_OrganizationId",
                table: "Team",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_Team_ParentId_OrganizationId_Name",
                table: "Team",
                columns: new[] { "ParentId", "OrganizationId", "Name" },
                unique: true,
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Term_CampaignId",
                table: "Term",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_Term_CreatedBy",
                table: "Term",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Term_DeletedBy",
                table: "Term",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Term_EditedBy",
                table: "Term",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Track_CreatedBy",
                table: "Track",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Track_DeletedBy",
                table: "Track",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Track_EditedBy",
                table: "Track",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Track_EducationSystemId",
                table: "Track",
                column: "EducationSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_Track_SchoolId_Number",
                table: "Track",
                columns: new[] { "SchoolId", "Number" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Widget_CreatedBy",
                table: "Widget",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Widget_DashboardId",
                table: "Widget",
                column: "DashboardId");

            migrationBuilder.CreateIndex(
                name: "IX_Widget_DeletedBy",
                table: "Widget",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Widget_EditedBy",
                table: "Widget",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Zone_CoordinateId",
                table: "Zone",
                column: "CoordinateId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Zone_CreatedBy",
                table: "Zone",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Zone_DeletedBy",
                table: "Zone",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Zone_EditedBy",
                table: "Zone",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Zone_FlagId",
                table: "Zone",
                column: "FlagId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Zone_OrganizationId_ZoneId_CoordinateId_Name_AdministrativeDivision",
                table: "Zone",
                columns: new[] { "OrganizationId", "ZoneId", "CoordinateId", "Name", "AdministrativeDivision" },
                unique: true,
                filter: "DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Zone_PolygonId",
                table: "Zone",
                column: "PolygonId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Zone_ZoneId",
                table: "Zone",
                column: "ZoneId");

            migrationBuilder.AddForeignKey(
                name: "FK_AcademicPreference_Accounts_CreatedBy",
                table: "AcademicPreference",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AcademicPreference_Accounts_DeletedBy",
                table: "AcademicPreference",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AcademicPreference_Accounts_EditedBy",
                table: "AcademicPreference",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountBook_Accounts_AccountAccountBooksId",
                table: "AccountBook",
                column: "AccountAccountBooksId",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountBook_Accounts_CreatedBy",
                table: "AccountBook",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountBook_Accounts_DeletedBy",
                table: "AccountBook",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountBook_Accounts_DisabledBy",
                table: "AccountBook",
                column: "DisabledBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountBook_Accounts_EditedBy",
                table: "AccountBook",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountBook_BankAccount_BankId",
                table: "AccountBook",
                column: "BankId",
                principalTable: "BankAccount",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_AccountBook_Organization_OrganizationId",
                table: "AccountBook",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AccountClaims_Accounts_AccountId",
                table: "AccountClaims",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountClaims_Accounts_UserId",
                table: "AccountClaims",
                column: "UserId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AccountLogins_Accounts_AccountId",
                table: "AccountLogins",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AccountLogins_Accounts_UserId",
                table: "AccountLogins",
                column: "UserId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AccountRoles_Accounts_UserId",
                table: "AccountRoles",
                column: "UserId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Address_AddressId",
                table: "Accounts",
                column: "AddressId",
                principalTable: "Address",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_BiometricInfo_BiometricId",
                table: "Accounts",
                column: "BiometricId",
                principalTable: "BiometricInfo",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_FileEntry_FolderId",
                table: "Accounts",
                column: "FolderId",
                principalTable: "FileEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_FileEntry_PhotoId",
                table: "Accounts",
                column: "PhotoId",
                principalTable: "FileEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Membership_MembershipId",
                table: "Accounts",
                column: "MembershipId",
                principalTable: "Membership",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Preferences_PreferenceId",
                table: "Accounts",
                column: "PreferenceId",
                principalTable: "Preferences",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_SecurityPin_SecurityPinId",
                table: "Accounts",
                column: "SecurityPinId",
                principalTable: "SecurityPin",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Activity_ExaminationReportModel_ExaminationReportModelId",
                table: "Activity",
                column: "ExaminationReportModelId",
                principalTable: "ExaminationReportModel",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Activity_School_SchoolId",
                table: "Activity",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ActivityDiscipline_Discipline_DisciplinesId",
                table: "ActivityDiscipline",
                column: "DisciplinesId",
                principalTable: "Discipline",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ActivityRoom_Room_RoomsId",
                table: "ActivityRoom",
                column: "RoomsId",
                principalTable: "Room",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ActivityStaff_Staff_StaffsId",
                table: "ActivityStaff",
                column: "StaffsId",
                principalTable: "Staff",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Address_Zone_ZoneId",
                table: "Address",
                column: "ZoneId",
                principalTable: "Zone",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Admission_Campaign_CampaignId",
                table: "Admission",
                column: "CampaignId",
                principalTable: "Campaign",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Admission_FileEntry_CvId",
                table: "Admission",
                column: "CvId",
                principalTable: "FileEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Admission_FileEntry_PhotoId",
                table: "Admission",
                column: "PhotoId",
                principalTable: "FileEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Admission_Group_GroupId",
                table: "Admission",
                column: "GroupId",
                principalTable: "Group",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Admission_Student_StudentId",
                table: "Admission",
                column: "StudentId",
                principalTable: "Student",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Approval_Operation_OperationId",
                table: "Approval",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Approval_Owner_ApproverId",
                table: "Approval",
                column: "ApproverId",
                principalTable: "Owner",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Approval_Staff_StaffId",
                table: "Approval",
                column: "StaffId",
                principalTable: "Staff",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Assiduity_Schedule_ScheduleId",
                table: "Assiduity",
                column: "ScheduleId",
                principalTable: "Schedule",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Assiduity_Staff_StaffId",
                table: "Assiduity",
                column: "StaffId",
                principalTable: "Staff",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AuditTrail_Operation_OperationId",
                table: "AuditTrail",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AuditTrail_Organization_OrganizationId",
                table: "AuditTrail",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AuditTrail_School_SchoolId",
                table: "AuditTrail",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Availability_Student_StudentId",
                table: "Availability",
                column: "StudentId",
                principalTable: "Student",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_BankAccount_Operation_ApprobationId",
                table: "BankAccount",
                column: "ApprobationId",
                principalTable: "Operation",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_BankTransfer_Operation_OperationId",
                table: "BankTransfer",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_BankTransferItems_Payments_ItemsId",
                table: "BankTransferItems",
                column: "ItemsId",
                principalTable: "Payments",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_BillingPlan_Campaign_CampaignId",
                table: "BillingPlan",
                column: "CampaignId",
                principalTable: "Campaign",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_FaceId",
                table: "BiometricInfo",
                column: "FaceId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_FingerPrintLeftId",
                table: "BiometricInfo",
                column: "FingerPrintLeftId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_FingerPrintRightId",
                table: "BiometricInfo",
                column: "FingerPrintRightId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_FingerPrintThumbsId",
                table: "BiometricInfo",
                column: "FingerPrintThumbsId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_NationalIdRectoId",
                table: "BiometricInfo",
                column: "NationalIdRectoId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_NationalIdVersoId",
                table: "BiometricInfo",
                column: "NationalIdVersoId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_PassportRectoId",
                table: "BiometricInfo",
                column: "PassportRectoId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_BiometricInfo_FileEntry_PassportVersoId",
                table: "BiometricInfo",
                column: "PassportVersoId",
                principalTable: "FileEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Building_School_SchoolId",
                table: "Building",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Campaign_Organization_OrganizationId",
                table: "Campaign",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Campaign_School_SchoolId",
                table: "Campaign",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Campaign_Section_SectionId",
                table: "Campaign",
                column: "SectionId",
                principalTable: "Section",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Group_GroupId",
                table: "Classes",
                column: "GroupId",
                principalTable: "Group",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Comment_Post_PostId",
                table: "Comment",
                column: "PostId",
                principalTable: "Post",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Coordinate_Polygon_PolygonId",
                table: "Coordinate",
                column: "PolygonId",
                principalTable: "Polygon",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Course_Group_GroupId",
                table: "Course",
                column: "GroupId",
                principalTable: "Group",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_CourseEnrollment_Enrollment_EnrollmentsId",
                table: "CourseEnrollment",
                column: "EnrollmentsId",
                principalTable: "Enrollment",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_DateSpan_Organization_OrganizationId",
                table: "DateSpan",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_DateSpan_School_SchoolId",
                table: "DateSpan",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryItem_Organization_OrganizationId",
                table: "DeliveryItem",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryItem_School_SchoolId",
                table: "DeliveryItem",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_DisciplineSpecialists_Staff_SpecialistsId",
                table: "DisciplineSpecialists",
                column: "SpecialistsId",
                principalTable: "Staff",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Draft_Organization_OrganizationId",
                table: "Draft",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_EducationSystem_School_SchoolId",
                table: "EducationSystem",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_EmailServiceProvider_Organization_OrganizationId",
                table: "EmailServiceProvider",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_EmailServiceProvider_School_SchoolId",
                table: "EmailServiceProvider",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollment_GroupPaymentPlan_PlanId",
                table: "Enrollment",
                column: "PlanId",
                principalTable: "GroupPaymentPlan",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollment_Group_GroupId",
                table: "Enrollment",
                column: "GroupId",
                principalTable: "Group",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollment_Student_StudentId",
                table: "Enrollment",
                column: "StudentId",
                principalTable: "Student",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_EntranceRule_Group_GroupId",
                table: "EntranceRule",
                column: "GroupId",
                principalTable: "Group",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_FileEntry_Student_StudentId",
                table: "FileEntry",
                column: "StudentId",
                principalTable: "Student",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Graders_Schedule_GradingId",
                table: "Graders",
                column: "GradingId",
                principalTable: "Schedule",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Graders_Staff_GradersId",
                table: "Graders",
                column: "GradersId",
                principalTable: "Staff",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Group_Section_SectionId",
                table: "Group",
                column: "SectionId",
                principalTable: "Section",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Group_Track_TrackId",
                table: "Group",
                column: "TrackId",
                principalTable: "Track",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_School_SchoolId",
                table: "IdentityGroup",
                column: "SchoolId",
                principalTable: "School",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Track_TrackId",
                table: "IdentityGroup",
                column: "TrackId",
                principalTable: "Track",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItem_Student_StudentId",
                table: "InvoiceItem",
                column: "StudentId",
                principalTable: "Student",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_JobPosition_Staff_StaffId",
                table: "JobPosition",
                column: "StaffId",
                principalTable: "Staff",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Mark_Schedule_ScheduleId",
                table: "Mark",
                column: "ScheduleId",
                principalTable: "Schedule",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Mark_Staff_StaffId",
                table: "Mark",
                column: "StaffId",
                principalTable: "Staff",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Mark_Student_StudentId",
                table: "Mark",
                column: "StudentId",
                principalTable: "Student",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Organization_Staff_PrincipalId",
                table: "Organization",
                column: "PrincipalId",
                principalTable: "Staff",
                principalColumn: "Id");
        }
    }
}
