using galneTra.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion.Internal;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace galneTra.App.Migrations;

/// <summary>The current model, as the EF tools write it: Migrate compares it with the model to find pending changes.</summary>
[DbContext(typeof(Db))]
internal partial class DbModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
#pragma warning disable 612, 618
        modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

        modelBuilder.Entity("ActivityDiscipline", b =>
            {
                b.Property<long>("ActivitiesId")
                    .HasColumnType("INTEGER");

                b.Property<long>("DisciplinesId")
                    .HasColumnType("INTEGER");

                b.HasKey("ActivitiesId", "DisciplinesId");

                b.HasIndex("DisciplinesId");

                b.ToTable("ActivityDiscipline");
            });

        modelBuilder.Entity("ActivityRoom", b =>
            {
                b.Property<long>("ActivitiesId")
                    .HasColumnType("INTEGER");

                b.Property<long>("RoomsId")
                    .HasColumnType("INTEGER");

                b.HasKey("ActivitiesId", "RoomsId");

                b.HasIndex("RoomsId");

                b.ToTable("ActivityRoom");
            });

        modelBuilder.Entity("ActivityStaff", b =>
            {
                b.Property<long>("ActivitiesId")
                    .HasColumnType("INTEGER");

                b.Property<long>("StaffsId")
                    .HasColumnType("INTEGER");

                b.HasKey("ActivitiesId", "StaffsId");

                b.HasIndex("StaffsId");

                b.ToTable("ActivityStaff");
            });

        modelBuilder.Entity("BankTransferPayment", b =>
            {
                b.Property<long>("ItemsId")
                    .HasColumnType("INTEGER");

                b.Property<long>("TransfersId")
                    .HasColumnType("INTEGER");

                b.HasKey("ItemsId", "TransfersId");

                b.HasIndex("TransfersId");

                b.ToTable("BankTransferItems", (string)null);
            });

        modelBuilder.Entity("CourseEnrollment", b =>
            {
                b.Property<long>("CoursesId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EnrollmentsId")
                    .HasColumnType("INTEGER");

                b.HasKey("CoursesId", "EnrollmentsId");

                b.HasIndex("EnrollmentsId");

                b.ToTable("CourseEnrollment");
            });

        modelBuilder.Entity("DisciplineStaff", b =>
            {
                b.Property<long>("DisciplinesId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SpecialistsId")
                    .HasColumnType("INTEGER");

                b.HasKey("DisciplinesId", "SpecialistsId");

                b.HasIndex("SpecialistsId");

                b.ToTable("DisciplineSpecialists", (string)null);
            });

        modelBuilder.Entity("DiscountPricing", b =>
            {
                b.Property<long>("DiscountsId")
                    .HasColumnType("INTEGER");

                b.Property<long>("PricingsId")
                    .HasColumnType("INTEGER");

                b.HasKey("DiscountsId", "PricingsId");

                b.HasIndex("PricingsId");

                b.ToTable("DiscountPricing");
            });

        modelBuilder.Entity("GradeScaleGradingSystem", b =>
            {
                b.Property<long>("GradingSystemId")
                    .HasColumnType("INTEGER");

                b.Property<long>("ScalesId")
                    .HasColumnType("INTEGER");

                b.HasKey("GradingSystemId", "ScalesId");

                b.HasIndex("ScalesId");

                b.ToTable("GradeScaleGradingSystem");
            });

        modelBuilder.Entity("LessonQcmQuestion", b =>
            {
                b.Property<long>("EvaluationQuestionsId")
                    .HasColumnType("INTEGER");

                b.Property<long>("LessonsId")
                    .HasColumnType("INTEGER");

                b.HasKey("EvaluationQuestionsId", "LessonsId");

                b.HasIndex("LessonsId");

                b.ToTable("LessonQcmQuestion");
            });

        modelBuilder.Entity("MembershipMembership", b =>
            {
                b.Property<long>("MembershipId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SubId")
                    .HasColumnType("INTEGER");

                b.HasKey("MembershipId", "SubId");

                b.HasIndex("SubId");

                b.ToTable("MembershipSubGroups", (string)null);
            });

        modelBuilder.Entity("Microsoft.AspNetCore.DataProtection.EntityFrameworkCore.DataProtectionKey", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("FriendlyName")
                    .HasColumnType("TEXT");

                b.Property<string>("Xml")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.ToTable("DataProtectionKeys", null, t =>
                    {
                        t.ExcludeFromMigrations();
                    });
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityRole<long>", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("ConcurrencyStamp")
                    .IsConcurrencyToken()
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasMaxLength(256)
                    .HasColumnType("TEXT");

                b.Property<string>("NormalizedName")
                    .HasMaxLength(256)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("NormalizedName")
                    .IsUnique()
                    .HasDatabaseName("RoleNameIndex");

                b.ToTable("Roles", (string)null);
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityRoleClaim<long>", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("ClaimType")
                    .HasColumnType("TEXT");

                b.Property<string>("ClaimValue")
                    .HasColumnType("TEXT");

                b.Property<long>("RoleId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("RoleId");

                b.ToTable("RoleClaims", (string)null);
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserClaim<long>", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<string>("ClaimType")
                    .HasColumnType("TEXT");

                b.Property<string>("ClaimValue")
                    .HasColumnType("TEXT");

                b.Property<long>("UserId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("UserId");

                b.ToTable("AccountClaims", (string)null);
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserLogin<long>", b =>
            {
                b.Property<string>("LoginProvider")
                    .HasColumnType("TEXT");

                b.Property<string>("ProviderKey")
                    .HasColumnType("TEXT");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<string>("ProviderDisplayName")
                    .HasColumnType("TEXT");

                b.Property<long>("UserId")
                    .HasColumnType("INTEGER");

                b.HasKey("LoginProvider", "ProviderKey");

                b.HasIndex("AccountId");

                b.HasIndex("UserId");

                b.ToTable("AccountLogins", (string)null);
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserRole<long>", b =>
            {
                b.Property<long>("UserId")
                    .HasColumnType("INTEGER");

                b.Property<long>("RoleId")
                    .HasColumnType("INTEGER");

                b.HasKey("UserId", "RoleId");

                b.HasIndex("RoleId");

                b.ToTable("AccountRoles", (string)null);
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserToken<long>", b =>
            {
                b.Property<long>("UserId")
                    .HasColumnType("INTEGER");

                b.Property<string>("LoginProvider")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Value")
                    .HasColumnType("TEXT");

                b.HasKey("UserId", "LoginProvider", "Name");

                b.ToTable("AccountTokens", (string)null);
            });

        modelBuilder.Entity("PaycheckSalaries", b =>
            {
                b.Property<long>("PaychecksId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SalariesId")
                    .HasColumnType("INTEGER");

                b.HasKey("PaychecksId", "SalariesId");

                b.HasIndex("SalariesId");

                b.ToTable("PaycheckSalaries");
            });

        modelBuilder.Entity("PaymentPaymentTransfer", b =>
            {
                b.Property<long>("ItemsId")
                    .HasColumnType("INTEGER");

                b.Property<long>("TransfersId")
                    .HasColumnType("INTEGER");

                b.HasKey("ItemsId", "TransfersId");

                b.HasIndex("TransfersId");

                b.ToTable("PaymentTransferItems", (string)null);
            });

        modelBuilder.Entity("QcmQuestionQcmTest", b =>
            {
                b.Property<long>("QcmTestsId")
                    .HasColumnType("INTEGER");

                b.Property<long>("QuestionsId")
                    .HasColumnType("INTEGER");

                b.HasKey("QcmTestsId", "QuestionsId");

                b.HasIndex("QuestionsId");

                b.ToTable("QcmQuestionQcmTest");
            });

        modelBuilder.Entity("QuestionSetResponse", b =>
            {
                b.Property<long>("ResponsesId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SelectedSetsId")
                    .HasColumnType("INTEGER");

                b.HasKey("ResponsesId", "SelectedSetsId");

                b.HasIndex("SelectedSetsId");

                b.ToTable("QuestionSetResponse");
            });

        modelBuilder.Entity("ScheduleStaff", b =>
            {
                b.Property<long>("SupervisingId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SupervisorsId")
                    .HasColumnType("INTEGER");

                b.HasKey("SupervisingId", "SupervisorsId");

                b.HasIndex("SupervisorsId");

                b.ToTable("Supervisors", (string)null);
            });

        modelBuilder.Entity("ScheduleStaff1", b =>
            {
                b.Property<long>("GradersId")
                    .HasColumnType("INTEGER");

                b.Property<long>("GradingId")
                    .HasColumnType("INTEGER");

                b.HasKey("GradersId", "GradingId");

                b.HasIndex("GradingId");

                b.ToTable("Graders", (string)null);
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Admission", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("CvId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EducationId")
                    .HasColumnType("INTEGER");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsSubmitted")
                    .HasColumnType("INTEGER");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("PhotoId")
                    .HasColumnType("INTEGER");

                b.Property<long>("StudentId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CampaignId");

                b.HasIndex("CreatedBy");

                b.HasIndex("CvId")
                    .IsUnique();

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("EducationId");

                b.HasIndex("GroupId");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("PhotoId")
                    .IsUnique();

                b.HasIndex("StudentId");

                b.ToTable("Admission");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EduGroup", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EducationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Group")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("EducationId");

                b.ToTable("EduGroup");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EduR", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Address")
                    .HasColumnType("TEXT");

                b.Property<long?>("AdmissionId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Examination")
                    .HasColumnType("TEXT");

                b.Property<long?>("ExaminationDate")
                    .HasColumnType("BIGINT");

                b.Property<double>("ExaminationMaxScore")
                    .HasColumnType("REAL");

                b.Property<double>("ExaminationScore")
                    .HasColumnType("REAL");

                b.Property<bool>("HadExamination")
                    .HasColumnType("INTEGER");

                b.Property<bool>("HaveStudied")
                    .HasColumnType("INTEGER");

                b.Property<bool>("HaveStudiedIn")
                    .HasColumnType("INTEGER");

                b.Property<string>("Level")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("School")
                    .HasColumnType("TEXT");

                b.Property<int>("StudyDuration")
                    .HasColumnType("INTEGER");

                b.Property<int>("StudyInDuration")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AdmissionId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("EduR");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Education", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Address")
                    .HasColumnType("TEXT");

                b.Property<string>("Country")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Diploma")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Honor")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<bool>("IsLocked")
                    .HasColumnType("INTEGER");

                b.Property<string>("Level")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<double>("Mark")
                    .HasColumnType("REAL");

                b.Property<string>("School")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("StudyLanguage")
                    .HasColumnType("TEXT");

                b.Property<string>("Summary")
                    .HasColumnType("TEXT");

                b.Property<string>("Track")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("Education");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EntranceRule", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("DemandType")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("EntranceRuleId")
                    .HasColumnType("INTEGER");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<double>("MarkMax")
                    .HasColumnType("REAL");

                b.Property<double>("MarkRequire")
                    .HasColumnType("REAL");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.ToTable("EntranceRule");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.ProceedingStep", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<string>("ItemsOperator")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<int?>("ListingOrder")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("ProceedingStep");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Submission", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AdmissionId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DocumentId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsConditionMeet")
                    .HasColumnType("INTEGER");

                b.Property<double>("Mark")
                    .HasColumnType("REAL");

                b.Property<long>("RuleId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SubmissionId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AdmissionId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DocumentId")
                    .IsUnique();

                b.HasIndex("EditedBy");

                b.HasIndex("RuleId");

                b.ToTable("Submission");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Campus.Building", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AddressId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AvailabilityId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("SchoolId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AddressId");

                b.HasIndex("AvailabilityId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("SchoolId", "Number")
                    .IsUnique();

                b.ToTable("Building");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Campus.Room", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AvailabilityId")
                    .HasColumnType("INTEGER");

                b.Property<long>("BuildingId")
                    .HasColumnType("INTEGER");

                b.Property<int>("Capacity")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AvailabilityId")
                    .IsUnique();

                b.HasIndex("BuildingId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("Room");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Assiduity", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EventDate")
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsExcused")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsPresent")
                    .HasColumnType("INTEGER");

                b.Property<long>("ScheduleId")
                    .HasColumnType("INTEGER");

                b.Property<long>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan>("Tardiness")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ScheduleId");

                b.HasIndex("StaffId");

                b.HasIndex("AccountId", "ScheduleId", "EventDate")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Assiduity");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Examination", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsDraft")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsPublished")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("ReportModelId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ReportModelId");

                b.ToTable("Examination");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.ExaminationReportModel", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<bool>("ShowBackgroundGraphic")
                    .HasColumnType("INTEGER");

                b.Property<bool>("ShowFooter")
                    .HasColumnType("INTEGER");

                b.Property<bool>("ShowSchoolLogo")
                    .HasColumnType("INTEGER");

                b.Property<long?>("TermId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("TermId");

                b.ToTable("ExaminationReportModel");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Mark", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("NotificationId")
                    .HasColumnType("INTEGER");

                b.Property<long>("ScheduleId")
                    .HasColumnType("INTEGER");

                b.Property<double>("Score")
                    .HasColumnType("REAL");

                b.Property<long>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<long>("StudentId")
                    .HasColumnType("INTEGER");

                b.Property<int>("Weight")
                    .HasColumnType("INTEGER")
                    .HasColumnName("Weight");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("NotificationId")
                    .IsUnique();

                b.HasIndex("ScheduleId");

                b.HasIndex("StaffId");

                b.HasIndex("StudentId", "ScheduleId")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Mark");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QcmQuestion", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DisciplineId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("GradeMethod")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("QuestionGroup")
                    .HasColumnType("TEXT");

                b.Property<string>("QuestionNumber")
                    .HasColumnType("TEXT");

                b.Property<string>("QuestionText")
                    .HasColumnType("TEXT");

                b.Property<string>("ResponseType")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<double>("TotalPoint")
                    .HasColumnType("REAL");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DisciplineId");

                b.HasIndex("EditedBy");

                b.ToTable("QcmQuestion");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QcmTest", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsAutomated")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("ScheduleId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ScheduleId");

                b.ToTable("QcmTest");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QuestionSet", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("QuestionId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("QuestionId");

                b.ToTable("QuestionSet");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Response", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("QuestionId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("ResponseBool")
                    .HasColumnType("INTEGER");

                b.Property<string>("ResponseString")
                    .HasColumnType("TEXT");

                b.Property<long>("StudentId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("QuestionId");

                b.HasIndex("StudentId");

                b.ToTable("Response");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.Discount", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long?>("DiscountedAmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsEnabled")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsPopular")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<double?>("Percent")
                    .HasColumnType("REAL");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DiscountedAmountId")
                    .IsUnique();

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.ToTable("Discount");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.GroupPaymentPlan", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<long>("PaymentPlanId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.HasIndex("PaymentPlanId");

                b.ToTable("GroupPaymentPlan");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.Pricing", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("InventoryId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsEnabled")
                    .HasColumnType("INTEGER");

                b.Property<int?>("ListingOrder")
                    .HasColumnType("INTEGER");

                b.Property<long?>("MaxUnit")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("SubTitle")
                    .HasColumnType("TEXT");

                b.Property<TimeSpan?>("TimeSpan")
                    .HasColumnType("TEXT");

                b.Property<int>("Unit")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.ToTable("Pricing");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.PricingAttribute", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<int?>("ListingOrder")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("PricingId")
                    .HasColumnType("INTEGER");

                b.Property<bool?>("Value")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PricingId");

                b.ToTable("PricingAttribute");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.PricingLimit", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<int?>("ListingOrder")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("PricingId")
                    .HasColumnType("INTEGER");

                b.Property<int?>("Value")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PricingId");

                b.ToTable("PricingLimit");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Course", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("DisciplineId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Requirement")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<int>("Weight")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DisciplineId");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.ToTable("Course");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.EducationSystem", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Category")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<string>("Diploma")
                    .HasColumnType("TEXT");

                b.Property<int?>("Duration")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EnrollmentId")
                    .HasColumnType("INTEGER");

                b.Property<string>("GradeNaming")
                    .HasColumnType("TEXT");

                b.Property<long>("GradingSystemId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Language")
                    .HasColumnType("TEXT");

                b.Property<string>("Level")
                    .HasColumnType("TEXT");

                b.Property<string>("LevelName")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Specialization")
                    .HasColumnType("TEXT");

                b.Property<string>("StudySystem")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("EnrollmentId")
                    .IsUnique();

                b.HasIndex("GradingSystemId");

                b.HasIndex("SchoolId", "Number")
                    .IsUnique();

                b.ToTable("EducationSystem");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Enrollment", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("ApprovalId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("PlanId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Status")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long>("StudentId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("ApprovalId");

                b.HasIndex("CampaignId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("PlanId");

                b.HasIndex("StudentId");

                b.ToTable("Enrollment");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.EnrollmentSetting", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("EnrollmentSetting");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.GradeScale", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Alpha")
                    .HasColumnType("TEXT");

                b.Property<string>("Color")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<double>("Max")
                    .HasColumnType("REAL");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<double?>("Value")
                    .HasColumnType("REAL");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.ToTable("GradeScale");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.GradingSystem", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("AverageMethod")
                    .IsRequired()
                    .ValueGeneratedOnAdd()
                    .HasColumnType("TEXT")
                    .HasDefaultValue("Avg");

                b.Property<string>("Country")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<double>("Max")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("REAL")
                    .HasDefaultValue(20.0);

                b.Property<double>("Min")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("REAL")
                    .HasDefaultValue(0.0);

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<double?>("Passing")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("REAL")
                    .HasDefaultValue(10.0);

                b.Property<double>("Precision")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("REAL")
                    .HasDefaultValue(1.0);

                b.Property<string>("Representation")
                    .IsRequired()
                    .ValueGeneratedOnAdd()
                    .HasColumnType("TEXT")
                    .HasDefaultValue("Numeric");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.ToTable("GradingSystem");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Group", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AvailabilityId")
                    .HasColumnType("INTEGER");

                b.Property<int>("Capacity")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<int>("Credit")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsAdmissionRequired")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsOpenForAdmission")
                    .HasColumnType("INTEGER");

                b.Property<int>("Level")
                    .HasColumnType("INTEGER");

                b.Property<int>("MaxEntranceAge")
                    .HasColumnType("INTEGER");

                b.Property<int>("MinEntranceAge")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("PreviewGroupId")
                    .HasColumnType("INTEGER");

                b.Property<int>("RequiredCredit")
                    .HasColumnType("INTEGER");

                b.Property<string>("Requirement")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("SectionId")
                    .HasColumnType("INTEGER");

                b.Property<long>("TrackId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AvailabilityId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PreviewGroupId")
                    .IsUnique();

                b.HasIndex("SectionId");

                b.HasIndex("TrackId");

                b.HasIndex("Number", "TrackId")
                    .IsUnique();

                b.ToTable("Group");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.GroupActivity", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("ActivityId")
                    .HasColumnType("INTEGER");

                b.Property<int>("Coeff")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("ActivityId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.ToTable("GroupActivity");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Track", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Department")
                    .HasColumnType("TEXT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EducationSystemId")
                    .HasColumnType("INTEGER");

                b.Property<string>("EntranceLevel")
                    .HasColumnType("TEXT");

                b.Property<string>("Faculty")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("SchoolId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("EducationSystemId");

                b.HasIndex("SchoolId", "Number")
                    .IsUnique();

                b.ToTable("Track");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Hr.Paycheck", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<double>("OldTotal")
                    .HasPrecision(18, 4)
                    .HasColumnType("REAL")
                    .HasColumnName("Total");

                b.Property<long?>("PayDay")
                    .HasColumnType("BIGINT");

                b.Property<long?>("PaymentId")
                    .HasColumnType("INTEGER");

                b.Property<long>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("TotalId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PaymentId")
                    .IsUnique();

                b.HasIndex("StaffId");

                b.HasIndex("TotalId")
                    .IsUnique();

                b.ToTable("Paycheck");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Hr.Salary", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long?>("DisciplineId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("HourPayId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<double>("OldAmount")
                    .HasPrecision(18, 4)
                    .HasColumnType("REAL")
                    .HasColumnName("Amount");

                b.Property<double?>("Percentage")
                    .HasColumnType("REAL");

                b.Property<string>("SalaryType")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan?>("Worked")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DisciplineId");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.HasIndex("HourPayId")
                    .IsUnique();

                b.HasIndex("StaffId");

                b.ToTable("Salary");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schedules.Availability", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("DayTime")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsAvailable")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan?>("MaxHoursPerDay")
                    .HasColumnType("TEXT");

                b.Property<TimeSpan?>("MaxHoursPerWeek")
                    .HasColumnType("TEXT");

                b.Property<long?>("StudentId")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan?>("TimeLoad")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("StudentId");

                b.ToTable("Availability");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schedules.Schedule", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("ActivityId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ChatId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DisciplineId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<TimeOnly>("EndsAt")
                    .HasColumnType("TEXT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("ExaminationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("FolderId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Link")
                    .HasColumnType("TEXT");

                b.Property<long?>("RRuleId")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecurrenceDays")
                    .HasColumnType("TEXT");

                b.Property<long?>("RoomId")
                    .HasColumnType("INTEGER");

                b.Property<TimeOnly>("StartAt")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("TeacherId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("ActivityId");

                b.HasIndex("ChatId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DisciplineId");

                b.HasIndex("EditedBy");

                b.HasIndex("ExaminationId");

                b.HasIndex("FolderId");

                b.HasIndex("RRuleId");

                b.HasIndex("RoomId");

                b.HasIndex("TeacherId");

                b.ToTable("Schedule");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schools.School", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Academy")
                    .HasColumnType("TEXT");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AddressId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Level")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("LogoId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Motto")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long>("OwnerId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SettingId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("AddressId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("LogoId")
                    .IsUnique();

                b.HasIndex("OrganizationId");

                b.HasIndex("SettingId");

                b.ToTable("School");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schools.Student", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountBookId")
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ApprovalId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Status")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AccountBookId")
                    .IsUnique();

                b.HasIndex("AccountId");

                b.HasIndex("ApprovalId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("SchoolId");

                b.ToTable("Student");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Activity", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Color")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("ExaminationReportModelId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsAttendanceTaken")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsDisciplineRequired")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsGraded")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsRoomRequired")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsStaffRequired")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<int>("Weight")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ExaminationReportModelId");

                b.HasIndex("SchoolId");

                b.ToTable("Activity");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Chapter", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsDone")
                    .HasColumnType("INTEGER");

                b.Property<long>("LessonId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Summary")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("LessonId");

                b.ToTable("Chapter");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Class", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("ActivityId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("DisciplineId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan>("MaxDaily")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<int>("Priority")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan>("SessionDuration")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("TermId")
                    .HasColumnType("INTEGER");

                b.Property<string>("TimePreference")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("TimeUnit")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<TimeSpan>("TotalTime")
                    .HasColumnType("TEXT")
                    .HasColumnName("TimeSpan");

                b.HasKey("Id");

                b.HasIndex("ActivityId");

                b.HasIndex("CampaignId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DisciplineId");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.HasIndex("TermId");

                b.ToTable("Classes");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Discipline", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Category")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("ExaminationReportModelId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsTaught")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("ScheduleOptionId")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan>("SessionDuration")
                    .HasColumnType("TEXT");

                b.Property<int>("SessionsPerWeek")
                    .HasColumnType("INTEGER");

                b.Property<string>("StudyLanguage")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ExaminationReportModelId");

                b.HasIndex("ScheduleOptionId");

                b.ToTable("Discipline");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Lesson", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("DisciplineId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsDone")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("CampaignId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DisciplineId");

                b.HasIndex("EditedBy");

                b.ToTable("Lesson");
            });

        modelBuilder.Entity("galneTra.Communication.Standard.Models.Chat", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("MembershipId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("MembershipId");

                b.ToTable("Chat");
            });

        modelBuilder.Entity("galneTra.Communication.Standard.Models.Message", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId1")
                    .HasColumnType("INTEGER");

                b.Property<long>("ChatId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("FileId")
                    .HasColumnType("INTEGER");

                b.Property<long>("OwnerId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ParentMessageId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Text")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("AccountId1");

                b.HasIndex("ChatId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("FileId")
                    .IsUnique();

                b.HasIndex("OwnerId");

                b.HasIndex("ParentMessageId");

                b.ToTable("Message");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Analytics.Dashboard", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("OwnerId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OwnerId");

                b.ToTable("Dashboard");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Analytics.Widget", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("DashboardId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Entity")
                    .HasColumnType("TEXT");

                b.Property<int?>("H")
                    .HasColumnType("INTEGER");

                b.Property<bool?>("IsDraggable")
                    .HasColumnType("INTEGER");

                b.Property<bool?>("IsResizable")
                    .HasColumnType("INTEGER");

                b.Property<int?>("MaxH")
                    .HasColumnType("INTEGER");

                b.Property<int?>("MaxW")
                    .HasColumnType("INTEGER");

                b.Property<int?>("MinH")
                    .HasColumnType("INTEGER");

                b.Property<int?>("MinW")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Resource")
                    .HasColumnType("TEXT");

                b.Property<string>("Type")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<int?>("W")
                    .HasColumnType("INTEGER");

                b.Property<int>("X")
                    .HasColumnType("INTEGER");

                b.Property<int>("Y")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DashboardId");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("Widget");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Calendar.DateSpan", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long>("RRuleId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId");

                b.HasIndex("RRuleId")
                    .IsUnique();

                b.HasIndex("SchoolId");

                b.ToTable("DateSpan");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Calendar.RRule", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AvailabilityId")
                    .HasColumnType("INTEGER");

                b.PrimitiveCollection<string>("ByDay")
                    .HasColumnType("TEXT");

                b.PrimitiveCollection<string>("ByMonth")
                    .HasColumnType("TEXT");

                b.PrimitiveCollection<string>("ByMonthDay")
                    .HasColumnType("TEXT");

                b.Property<int?>("Count")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<TimeOnly?>("EndsAt")
                    .HasColumnType("TEXT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.PrimitiveCollection<string>("ExDate")
                    .HasColumnType("TEXT");

                b.Property<string>("Freq")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<int?>("Interval")
                    .HasColumnType("INTEGER");

                b.Property<TimeOnly?>("StartAt")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("AvailabilityId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("StartOn", "StartAt")
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("RRule");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.DeliveryBatch", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("CorrelationId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("ErrorId")
                    .HasColumnType("INTEGER");

                b.Property<int>("Failed")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<int>("OrderFailed")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ProductId")
                    .HasColumnType("INTEGER");

                b.Property<string>("ProductNumber")
                    .HasColumnType("TEXT");

                b.Property<long?>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<int>("UnitCount")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ErrorId")
                    .IsUnique();

                b.ToTable("DeliveryBatch");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.DeliveryItem", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("BackgroundJobId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("BatchId")
                    .HasColumnType("INTEGER")
                    .HasColumnName("DeliveryId");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StockId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("BackgroundJobId")
                    .IsUnique();

                b.HasIndex("BatchId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId");

                b.HasIndex("SchoolId");

                b.ToTable("DeliveryItem");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.EmailServiceProvider", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsEnabled")
                    .HasColumnType("INTEGER");

                b.Property<string>("Login")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Password")
                    .HasColumnType("TEXT");

                b.Property<int>("Port")
                    .HasColumnType("INTEGER");

                b.Property<string>("Provider")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<int>("Rating")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Server")
                    .HasColumnType("TEXT");

                b.Property<bool>("UseSSl")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId");

                b.HasIndex("SchoolId");

                b.ToTable("EmailServiceProvider");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.Notification", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EmailedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("OperationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("PushedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("ReadOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("SmsSentOn")
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OperationId");

                b.ToTable("Notification");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.NotificationPreference", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<bool>("DoNotDisturb")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("Flash")
                    .HasColumnType("INTEGER");

                b.Property<bool>("ShouldDeliverByEmail")
                    .HasColumnType("INTEGER");

                b.Property<bool>("ShouldDeliverByPush")
                    .HasColumnType("INTEGER");

                b.Property<bool>("ShouldDeliverBySms")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Silent")
                    .HasColumnType("INTEGER");

                b.Property<bool>("Vibrate")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("NotificationPreference");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.Operation", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Action")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("BackgroundJobId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<TimeSpan?>("Delay")
                    .HasColumnType("TEXT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Entity")
                    .HasColumnType("TEXT");

                b.Property<long?>("EntityId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ErrorId")
                    .HasColumnType("INTEGER");

                b.Property<int?>("MaxSteps")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("NotificationPreferenceId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("PaymentId")
                    .HasColumnType("INTEGER");

                b.Property<int?>("Percent")
                    .HasColumnType("INTEGER");

                b.Property<string>("Priority")
                    .HasColumnType("TEXT");

                b.Property<int?>("RetryCount")
                    .HasColumnType("INTEGER");

                b.Property<long?>("RunnerEntryId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("State")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<int?>("Step")
                    .HasColumnType("INTEGER");

                b.Property<string>("StepName")
                    .HasColumnType("TEXT");

                b.Property<string>("Tags")
                    .HasColumnType("TEXT");

                b.Property<TimeSpan?>("Timeout")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("BackgroundJobId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ErrorId")
                    .IsUnique();

                b.HasIndex("NotificationPreferenceId");

                b.HasIndex("PaymentId")
                    .IsUnique();

                b.HasIndex("RunnerEntryId");

                b.ToTable("Operation");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.Socials.FeedBack", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId1")
                    .HasColumnType("INTEGER");

                b.Property<bool>("CanContact")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Email")
                    .HasColumnType("TEXT");

                b.Property<string>("GeneralSatisfaction")
                    .HasColumnType("TEXT");

                b.Property<string>("MissingFeatures")
                    .HasColumnType("TEXT");

                b.Property<string>("Problems")
                    .HasColumnType("TEXT");

                b.Property<int>("RatingOver5")
                    .HasColumnType("INTEGER");

                b.Property<byte[]>("ScreenShoot")
                    .HasColumnType("BLOB");

                b.Property<string>("UsefulFeatures")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("AccountId1");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("FeedBack");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.BankTransfer", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("OperationId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SourceId")
                    .HasColumnType("INTEGER");

                b.Property<long>("TargetId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OperationId")
                    .IsUnique();

                b.HasIndex("SourceId");

                b.HasIndex("TargetId");

                b.ToTable("BankTransfer");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.BillingPlan", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CampaignId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.ToTable("BillingPlan");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.InvoiceItem", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long?>("DiscountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DueOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<double>("OldAmount")
                    .HasPrecision(18, 4)
                    .HasColumnType("REAL")
                    .HasColumnName("Amount");

                b.Property<long?>("PlanId")
                    .HasColumnType("INTEGER");

                b.Property<int?>("Quantity")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StudentId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("UnitCostId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DiscountId")
                    .IsUnique();

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("PlanId");

                b.HasIndex("StudentId");

                b.HasIndex("UnitCostId")
                    .IsUnique();

                b.ToTable("InvoiceItem");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.Payment", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("BankAccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("IsPaidBy")
                    .HasColumnType("TEXT");

                b.Property<long?>("ItemId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Method")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<double>("OldAmount")
                    .HasPrecision(18, 4)
                    .HasColumnType("REAL")
                    .HasColumnName("Amount");

                b.Property<long?>("OrderId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("OwnerId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("PaidOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("PaycheckId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("RefundedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<string>("State")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("StudentId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("BankAccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ItemId");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("OwnerId");

                b.HasIndex("PaycheckId");

                b.ToTable("Payments");
            });

        modelBuilder.Entity("galneTra.Platform.Models.FileSystems.DocumentTemplate", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Body")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("FileId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Footer")
                    .HasColumnType("TEXT");

                b.Property<string>("Format")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("Header")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("OwnerId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Template")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("FileId")
                    .IsUnique();

                b.HasIndex("OwnerId");

                b.HasIndex("Number", "OrganizationId")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.ToTable("DocumentTemplate");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.AccountBook", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<bool>("AcceptsInvoices")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AcceptsPayments")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AcceptsSubscriptions")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountAccountBooksId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AllowsTransfersIn")
                    .HasColumnType("INTEGER");

                b.Property<bool>("AllowsTransfersOut")
                    .HasColumnType("INTEGER");

                b.Property<long?>("BankId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long?>("DisabledBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DisabledOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Kind")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<int>("PageNumber")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ParentId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountAccountBooksId");

                b.HasIndex("BankId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DisabledBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId");

                b.HasIndex("ParentId");

                b.HasIndex("Number", "OrganizationId")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.ToTable("AccountBook");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.Invoice", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountBookId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long?>("DueOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Footer")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("ParentId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("PaymentPlanId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountBookId");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("ParentId");

                b.HasIndex("PaymentPlanId");

                b.ToTable("Invoice");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.InvoiceLine", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("InvoiceId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<int?>("Quantity")
                    .HasColumnType("INTEGER");

                b.Property<long?>("UnitCostId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("InvoiceId");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("UnitCostId")
                    .IsUnique();

                b.ToTable("InvoiceLine");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.Payment", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountBookId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AmountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long?>("DueOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("InvoiceId")
                    .HasColumnType("INTEGER");

                b.Property<string>("IsPaidBy")
                    .HasColumnType("TEXT");

                b.Property<string>("Method")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("PaidOn")
                    .HasColumnType("BIGINT");

                b.Property<int?>("Quantity")
                    .HasColumnType("INTEGER");

                b.Property<long?>("RefundedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("State")
                    .HasColumnType("TEXT");

                b.Property<long?>("UnitCostId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountBookId");

                b.HasIndex("AmountId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("InvoiceId");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("UnitCostId");

                b.ToTable("Payment");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.PaymentPlan", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("RRuleId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CampaignId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("RRuleId");

                b.ToTable("PaymentPlan");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.PaymentPlanSubscription", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountBookId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("PaymentPlanId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("AccountBookId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PaymentPlanId");

                b.ToTable("PaymentPlanSubscription");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.PaymentTransfer", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("OperationId")
                    .HasColumnType("INTEGER");

                b.Property<long>("SourceId")
                    .HasColumnType("INTEGER");

                b.Property<long>("TargetId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OperationId")
                    .IsUnique();

                b.HasIndex("SourceId");

                b.HasIndex("TargetId");

                b.ToTable("PaymentTransfer");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Settings.BankAccount", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("AccountNumber")
                    .HasColumnType("TEXT");

                b.Property<long?>("ApprobationId")
                    .HasColumnType("INTEGER");

                b.Property<string>("BankName")
                    .HasColumnType("TEXT");

                b.Property<int>("CountryId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("FinancialYearId")
                    .HasColumnType("INTEGER");

                b.Property<double>("InitialAmount")
                    .HasPrecision(18, 4)
                    .HasColumnType("REAL");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("PaystackAccountCode")
                    .HasColumnType("TEXT");

                b.Property<string>("Remark")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("ApprobationId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("BankAccount");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Settings.FinancialYear", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsCurrent")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("FinancialYear");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Geo.Address", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Building")
                    .HasColumnType("TEXT");

                b.Property<string>("City")
                    .HasColumnType("TEXT");

                b.Property<string>("Company")
                    .HasColumnType("TEXT");

                b.Property<string>("Country")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Email")
                    .HasColumnType("TEXT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Fax")
                    .HasColumnType("TEXT");

                b.Property<string>("Flat")
                    .HasColumnType("TEXT");

                b.Property<string>("Floor")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Phone")
                    .HasColumnType("TEXT");

                b.Property<long?>("SocialLinksId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("State")
                    .HasColumnType("TEXT");

                b.Property<string>("Street")
                    .HasColumnType("TEXT");

                b.Property<string>("Zip")
                    .HasColumnType("TEXT");

                b.Property<long?>("ZoneId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("SocialLinksId")
                    .HasFilter("DeletedOn IS NULL");

                b.HasIndex("ZoneId")
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Address");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Geo.SocialLinks", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Facebook")
                    .HasColumnType("TEXT");

                b.Property<string>("Flickr")
                    .HasColumnType("TEXT");

                b.Property<string>("Instagram")
                    .HasColumnType("TEXT");

                b.Property<string>("Ip")
                    .HasColumnType("TEXT");

                b.Property<string>("LinkedIn")
                    .HasColumnType("TEXT");

                b.Property<string>("Logo")
                    .HasColumnType("TEXT");

                b.Property<string>("Pinterest")
                    .HasColumnType("TEXT");

                b.Property<string>("Skype")
                    .HasColumnType("TEXT");

                b.Property<string>("Telegram")
                    .HasColumnType("TEXT");

                b.Property<string>("Tumblr")
                    .HasColumnType("TEXT");

                b.Property<string>("Twitter")
                    .HasColumnType("TEXT");

                b.Property<string>("Viber")
                    .HasColumnType("TEXT");

                b.Property<string>("Vimeo")
                    .HasColumnType("TEXT");

                b.Property<string>("WebSite")
                    .HasColumnType("TEXT");

                b.Property<string>("Wechat")
                    .HasColumnType("TEXT");

                b.Property<string>("Whatsapp")
                    .HasColumnType("TEXT");

                b.Property<string>("Youtube")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("SocialLinks");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Geo.Zones.Zone", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("AdministrativeDivision")
                    .HasColumnType("TEXT");

                b.Property<long?>("CoordinateId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("FlagId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Level")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<string>("PolicyFlags")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("PolygonId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ZoneId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CoordinateId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("FlagId")
                    .IsUnique();

                b.HasIndex("PolygonId")
                    .IsUnique();

                b.HasIndex("ZoneId");

                b.HasIndex("OrganizationId", "ZoneId", "CoordinateId", "Name", "AdministrativeDivision")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Zone");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.JobPosition", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AddressId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Benefits")
                    .HasColumnType("TEXT");

                b.Property<string>("ContractType")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Department")
                    .HasColumnType("TEXT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("EmployerName")
                    .HasColumnType("TEXT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Qualification")
                    .HasColumnType("TEXT");

                b.Property<string>("Requirements")
                    .HasColumnType("TEXT");

                b.Property<string>("Responsibilities")
                    .HasColumnType("TEXT");

                b.Property<string>("SalaryFrequency")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("Skills")
                    .HasColumnType("TEXT");

                b.Property<string>("Specialization")
                    .HasColumnType("TEXT");

                b.Property<long?>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Status")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AddressId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("StaffId");

                b.ToTable("JobPosition");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.Staff", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountBookId")
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ApprovalId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AvailabilityId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Department")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("JobPositionId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Period")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("Qualification")
                    .HasColumnType("TEXT");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SupervisorId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountBookId")
                    .IsUnique();

                b.HasIndex("AccountId");

                b.HasIndex("ApprovalId");

                b.HasIndex("AvailabilityId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("JobPositionId")
                    .IsUnique();

                b.HasIndex("SchoolId");

                b.HasIndex("SupervisorId");

                b.HasIndex("Number", "OrganizationId")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("OrganizationId", "AccountId")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Staff");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.Team", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long?>("DisabledOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("MembershipId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ParentId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("MembershipId");

                b.HasIndex("OrganizationId");

                b.HasIndex("ParentId", "OrganizationId", "Name")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Team");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Campaign", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SectionId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId");

                b.HasIndex("SchoolId");

                b.HasIndex("SectionId");

                b.ToTable("Campaign");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Section", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("SchoolId");

                b.HasIndex("OrganizationId", "Name")
                    .IsUnique();

                b.ToTable("Section");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Term", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Category")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<int?>("Weight")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CampaignId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("Term");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.DocumentHeader", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("LeftLine1")
                    .HasColumnType("TEXT");

                b.Property<string>("LeftLine2")
                    .HasColumnType("TEXT");

                b.Property<string>("LeftLine3")
                    .HasColumnType("TEXT");

                b.Property<string>("LeftLine4")
                    .HasColumnType("TEXT");

                b.Property<string>("RightLine1")
                    .HasColumnType("TEXT");

                b.Property<string>("RightLine2")
                    .HasColumnType("TEXT");

                b.Property<string>("RightLine3")
                    .HasColumnType("TEXT");

                b.Property<string>("RightLine4")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("DocumentHeader");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.LegalProfile", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("ApprovalId")
                    .HasColumnType("INTEGER");

                b.Property<string>("City")
                    .HasColumnType("TEXT");

                b.Property<string>("Country")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Email")
                    .HasColumnType("TEXT");

                b.Property<long?>("FolderId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Phone")
                    .HasColumnType("TEXT");

                b.Property<string>("PostalCode")
                    .HasColumnType("TEXT");

                b.Property<string>("RegistrationNumber")
                    .HasColumnType("TEXT");

                b.Property<string>("State")
                    .HasColumnType("TEXT");

                b.Property<string>("Street")
                    .HasColumnType("TEXT");

                b.Property<string>("TaxId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("ApprovalId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("FolderId");

                b.ToTable("LegalProfile");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Organization", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountBookId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AddressId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("FolderId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("LegalProfileId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("LogoId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("MembershipId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Motto")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("ParentId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("PrincipalId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SettingId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountBookId")
                    .IsUnique();

                b.HasIndex("AddressId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("FolderId");

                b.HasIndex("LegalProfileId");

                b.HasIndex("LogoId")
                    .IsUnique();

                b.HasIndex("MembershipId")
                    .IsUnique();

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("PrincipalId");

                b.HasIndex("SettingId");

                b.HasIndex("ParentId", "Name")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Organization");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.OrganizationSetting", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("CultureId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DocumentHeaderId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("CultureId")
                    .IsUnique();

                b.HasIndex("DeletedBy");

                b.HasIndex("DocumentHeaderId")
                    .IsUnique();

                b.HasIndex("EditedBy");

                b.ToTable("OrganizationSetting");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Program", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("ApprovalId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("LogoId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("ApprovalId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("LogoId");

                b.HasIndex("OrganizationId", "Name")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Program");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<string>("AssemblyName")
                    .HasColumnType("TEXT");

                b.Property<long?>("BackupPolicyId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("CronExpression")
                    .HasColumnType("TEXT");

                b.Property<long?>("CultureId")
                    .HasColumnType("INTEGER");

                b.Property<TimeSpan?>("Delay")
                    .HasColumnType("TEXT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EndsOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("FirstCronJobId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsRecurring")
                    .HasColumnType("INTEGER");

                b.Property<string>("MethodName")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("PreviousBackgroundJobId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Priority")
                    .HasColumnType("TEXT");

                b.Property<bool>("RemoveOnceCompleted")
                    .HasColumnType("INTEGER");

                b.Property<int?>("RetryCount")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StartOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Tags")
                    .HasColumnType("TEXT");

                b.Property<TimeSpan?>("Timeout")
                    .HasColumnType("TEXT");

                b.Property<string>("TypeName")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("BackupPolicyId");

                b.HasIndex("CreatedBy");

                b.HasIndex("CultureId")
                    .IsUnique();

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("PreviousBackgroundJobId");

                b.ToTable("BackgroundJob");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Platform.Jobs.JobAgent", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("MachineName")
                    .HasColumnType("TEXT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Tags")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("JobAgent");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Schools.AcademicPreference", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("AcademicPreference");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Schools.SchoolSetting", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AcademicId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("CultureId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("AcademicId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("CultureId")
                    .IsUnique();

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("SchoolSetting");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Approvals.Approval", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("ApprovedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ApprovedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("ApproverId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("ExpiresOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long>("OperationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StaffId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("ApprovedBy");

                b.HasIndex("ApproverId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("StaffId");

                b.HasIndex("OperationId", "ApproverId", "ExpiresOn")
                    .IsUnique();

                b.ToTable("Approval");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Auditing.AuditTrail", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("OperationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SchoolId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OperationId")
                    .IsUnique();

                b.HasIndex("OrganizationId");

                b.HasIndex("SchoolId");

                b.ToTable("AuditTrail");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Authorization.Permission", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Action")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Entity")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("EntityId")
                    .HasColumnType("INTEGER");

                b.Property<long>("GrantorId")
                    .HasColumnType("INTEGER");

                b.Property<long>("MembershipId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("MembershipId");

                b.HasIndex("GrantorId", "Entity", "EntityId", "Action")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.HasIndex("GrantorId", "MembershipId", "Entity", "EntityId", "Action")
                    .IsUnique()
                    .HasFilter("DeletedOn IS NULL");

                b.ToTable("Permission");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.DataProtection.BackupPolicy", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Dir")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<TimeSpan>("Frequency")
                    .HasColumnType("TEXT");

                b.Property<TimeSpan>("Retention")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("BackupPolicy");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Account", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<int>("AccessFailedCount")
                    .HasColumnType("INTEGER");

                b.Property<long?>("AddressId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("BiometricId")
                    .HasColumnType("INTEGER");

                b.Property<string>("ConcurrencyStamp")
                    .IsConcurrencyToken()
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DateOfBirth")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Email")
                    .HasMaxLength(256)
                    .HasColumnType("TEXT");

                b.Property<bool>("EmailConfirmed")
                    .HasColumnType("INTEGER");

                b.Property<string>("FirstName")
                    .HasColumnType("TEXT");

                b.Property<long?>("FolderId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Gender")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("HealthState")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<string>("LastName")
                    .HasColumnType("TEXT");

                b.Property<bool>("LockoutEnabled")
                    .HasColumnType("INTEGER");

                b.Property<long?>("LockoutEnd")
                    .HasColumnType("BIGINT");

                b.Property<string>("MaritalStatus")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("MembershipId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Nationality")
                    .HasColumnType("TEXT");

                b.Property<string>("NormalizedEmail")
                    .HasMaxLength(256)
                    .HasColumnType("TEXT");

                b.Property<string>("NormalizedUserName")
                    .HasMaxLength(256)
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("ParentId")
                    .HasColumnType("INTEGER");

                b.Property<string>("PasswordHash")
                    .HasColumnType("TEXT");

                b.Property<string>("PhoneNumber")
                    .HasColumnType("TEXT");

                b.Property<bool>("PhoneNumberConfirmed")
                    .HasColumnType("INTEGER");

                b.Property<long?>("PhotoId")
                    .HasColumnType("INTEGER");

                b.Property<string>("PlaceOfBirth")
                    .HasColumnType("TEXT");

                b.Property<long?>("PreferenceId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("SecurityPinId")
                    .HasColumnType("INTEGER");

                b.Property<string>("SecurityStamp")
                    .HasColumnType("TEXT");

                b.Property<bool>("TwoFactorEnabled")
                    .HasColumnType("INTEGER");

                b.Property<string>("UserName")
                    .HasMaxLength(256)
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AddressId")
                    .IsUnique();

                b.HasIndex("BiometricId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("FolderId");

                b.HasIndex("MembershipId")
                    .IsUnique();

                b.HasIndex("NormalizedEmail")
                    .HasDatabaseName("EmailIndex");

                b.HasIndex("NormalizedUserName")
                    .IsUnique()
                    .HasDatabaseName("UserNameIndex");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("ParentId");

                b.HasIndex("PhotoId");

                b.HasIndex("PreferenceId")
                    .IsUnique();

                b.HasIndex("SecurityPinId")
                    .IsUnique();

                b.ToTable("Accounts", (string)null);

                b.HasData(
                    new
                    {
                        Id = 1L,
                        AccessFailedCount = 0,
                        ConcurrencyStamp = "c672fcba-54f2-492c-8bf5-d7bd0821bdb6",
                        CreatedBy = 1L,
                        CreatedOn = 0L,
                        EditedBy = 1L,
                        EditedOn = 0L,
                        EmailConfirmed = false,
                        FirstName = "Platform",
                        Gender = "Male",
                        HealthState = "Default",
                        LockoutEnabled = false,
                        MaritalStatus = "Default",
                        PhoneNumberConfirmed = false,
                        TwoFactorEnabled = false
                    });
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.AuthPreference", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("FacebookId")
                    .HasColumnType("TEXT");

                b.Property<string>("GoogleId")
                    .HasColumnType("TEXT");

                b.Property<string>("Picture")
                    .HasColumnType("TEXT");

                b.Property<string>("Thumbnail")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("AuthPreference");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.BillingPreference", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("StripeCustomerId")
                    .HasColumnType("TEXT");

                b.Property<string>("StripeSubscriptionId")
                    .HasColumnType("TEXT");

                b.Property<string>("StripeSubscriptionItemId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("BillingPreference");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.BiometricInfo", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("FaceId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("FingerPrintLeftId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("FingerPrintRightId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("FingerPrintThumbsId")
                    .HasColumnType("INTEGER");

                b.Property<string>("NationalIdNumber")
                    .HasColumnType("TEXT");

                b.Property<long?>("NationalIdRectoId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("NationalIdVersoId")
                    .HasColumnType("INTEGER");

                b.Property<string>("PassportNumber")
                    .HasColumnType("TEXT");

                b.Property<long?>("PassportRectoId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("PassportVersoId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("FaceId")
                    .IsUnique();

                b.HasIndex("FingerPrintLeftId")
                    .IsUnique();

                b.HasIndex("FingerPrintRightId")
                    .IsUnique();

                b.HasIndex("FingerPrintThumbsId")
                    .IsUnique();

                b.HasIndex("NationalIdRectoId")
                    .IsUnique();

                b.HasIndex("NationalIdVersoId")
                    .IsUnique();

                b.HasIndex("PassportRectoId")
                    .IsUnique();

                b.HasIndex("PassportVersoId")
                    .IsUnique();

                b.ToTable("BiometricInfo");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.IdentityGroup", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("GroupId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("IdentityGroupId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsMutable")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("SchoolId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("TrackId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("GroupId");

                b.HasIndex("IdentityGroupId");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("SchoolId");

                b.HasIndex("TrackId");

                b.ToTable("IdentityGroup");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Membership", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Action")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Entity")
                    .HasColumnType("TEXT");

                b.Property<long?>("EntityId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("Entity", "Action", "EntityId");

                b.ToTable("Membership");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Owner", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId", "AccountId")
                    .IsUnique();

                b.ToTable("Owner");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Preference", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AuthId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("BillingId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("CultureId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EmailPreferenceId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("NotificationId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AuthId")
                    .IsUnique();

                b.HasIndex("BillingId")
                    .IsUnique();

                b.HasIndex("CreatedBy");

                b.HasIndex("CultureId")
                    .IsUnique();

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("EmailPreferenceId")
                    .IsUnique();

                b.HasIndex("NotificationId")
                    .IsUnique();

                b.ToTable("Preferences", (string)null);
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.SecurityPin", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Answer")
                    .HasColumnType("TEXT");

                b.Property<string>("CodePinHash")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Question")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("SecurityPin");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Shared.Drafts.Draft", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsDraft")
                    .ValueGeneratedOnAddOrUpdate()
                    .HasColumnType("INTEGER")
                    .HasComputedColumnSql("CASE WHEN [OrganizationId] IS NULL THEN 0 ELSE 1 END", true);

                b.Property<long?>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId");

                b.ToTable("Draft");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Shared.Rules.RuleSetting", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("CampaignId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DisabledOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("EntityKind")
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long>("OrganizationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("ZoneId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("OrganizationId");

                b.HasIndex("ZoneId");

                b.HasIndex("CampaignId", "ZoneId", "EntityKind", "Number")
                    .IsUnique();

                b.ToTable("RuleSetting");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Comment", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Body")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("PostId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PostId");

                b.ToTable("Comment");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Like", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long>("PostId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PostId");

                b.ToTable("Like");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Post", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Body")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Discipline")
                    .HasColumnType("TEXT");

                b.Property<long?>("DocumentId")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("DocumentId")
                    .IsUnique();

                b.HasIndex("EditedBy");

                b.ToTable("Post");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Rating", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Comment")
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("StaffId")
                    .HasColumnType("INTEGER");

                b.Property<int>("Stars")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StudentId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("StaffId");

                b.HasIndex("StudentId");

                b.ToTable("Rating");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Currencies.Money", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Country")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Currency")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<double>("Value")
                    .HasPrecision(18, 4)
                    .HasColumnType("REAL");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("Money");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Entities.DbObject", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("AssemblyName")
                    .HasColumnType("TEXT");

                b.Property<string>("Initial")
                    .HasColumnType("TEXT");

                b.Property<bool>("IsArray")
                    .HasColumnType("INTEGER");

                b.Property<int?>("ListingOrder")
                    .HasColumnType("INTEGER");

                b.Property<long?>("MethodGenericArgumentsId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("MethodParametersId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("OperationId")
                    .HasColumnType("INTEGER");

                b.Property<string>("ReferencedEntity")
                    .HasColumnType("TEXT");

                b.Property<string>("TypeName")
                    .HasColumnType("TEXT");

                b.Property<string>("Value")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("MethodGenericArgumentsId");

                b.HasIndex("MethodParametersId");

                b.HasIndex("OperationId");

                b.ToTable("DbObject");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Error", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Detail")
                    .HasColumnType("TEXT");

                b.Property<string>("Errors")
                    .HasColumnType("TEXT");

                b.Property<string>("Instance")
                    .HasColumnType("TEXT");

                b.Property<string>("StackTrace")
                    .HasColumnType("TEXT");

                b.Property<string>("Status")
                    .HasColumnType("TEXT");

                b.Property<string>("Title")
                    .HasColumnType("TEXT");

                b.Property<bool>("Transient")
                    .HasColumnType("INTEGER");

                b.Property<string>("Type")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.ToTable("Error");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.FileSystems.FileEntry", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Description")
                    .HasColumnType("TEXT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("EduGroupId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("EducationId")
                    .HasColumnType("INTEGER");

                b.Property<long?>("LessonId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("TEXT");

                b.Property<string>("Number")
                    .HasColumnType("TEXT");

                b.Property<long?>("ParentId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Partition")
                    .HasColumnType("TEXT");

                b.Property<long?>("QuestionSetIllustration")
                    .HasColumnType("INTEGER");

                b.Property<long>("Size")
                    .HasColumnType("INTEGER");

                b.Property<long?>("StudentId")
                    .HasColumnType("INTEGER");

                b.Property<string>("Type")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AccountId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("EduGroupId");

                b.HasIndex("EducationId");

                b.HasIndex("LessonId");

                b.HasIndex("Number")
                    .IsUnique()
                    .HasFilter("Number IS NOT NULL AND DeletedOn IS NULL");

                b.HasIndex("ParentId");

                b.HasIndex("QuestionSetIllustration")
                    .IsUnique();

                b.HasIndex("StudentId");

                b.ToTable("FileEntry");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Geo.Coordinate", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<double?>("Altitude")
                    .HasColumnType("REAL");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<double>("Latitude")
                    .HasColumnType("REAL");

                b.Property<double>("Longitude")
                    .HasColumnType("REAL");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<long?>("PolygonId")
                    .HasColumnType("INTEGER");

                b.Property<double?>("Precision")
                    .HasColumnType("REAL");

                b.Property<long?>("PreviousId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("PolygonId");

                b.HasIndex("PreviousId")
                    .IsUnique();

                b.ToTable("Coordinate");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Geo.Polygon", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<long?>("ImageId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.HasIndex("ImageId");

                b.ToTable("Polygon");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Sequence", b =>
            {
                b.Property<string>("Name")
                    .HasColumnType("TEXT")
                    .HasColumnName("name");

                b.Property<long>("Seq")
                    .IsConcurrencyToken()
                    .HasColumnType("INTEGER")
                    .HasColumnName("seq");

                b.HasKey("Name");

                b.ToTable("sqlite_sequence", null, t =>
                    {
                        t.ExcludeFromMigrations();
                    });
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Settings.ConfigItem", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Key")
                    .HasColumnType("TEXT");

                b.Property<string>("Value")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("ConfigItem");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Settings.EmailPreference", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("Newsletters")
                    .HasColumnType("INTEGER");

                b.Property<bool>("SoftwareUpdates")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("EmailPreference");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Shared.CulturePreference", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("Country")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("Currency")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("CulturePreference");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Shared.EntityAttribute", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<long?>("AccountAttributesId")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("CreatedOn")
                    .HasColumnType("BIGINT");

                b.Property<string>("DefaultTextValue")
                    .HasColumnType("TEXT");

                b.Property<long?>("DeletedBy")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DeletedOn")
                    .HasColumnType("BIGINT");

                b.Property<int>("DisplayOrder")
                    .HasColumnType("INTEGER");

                b.Property<int>("DisplaySection")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedBy")
                    .HasColumnType("INTEGER");

                b.Property<long>("EditedOn")
                    .IsConcurrencyToken()
                    .HasColumnType("BIGINT");

                b.Property<bool>("IsEditable")
                    .HasColumnType("INTEGER");

                b.Property<bool>("IsRequired")
                    .HasColumnType("INTEGER");

                b.Property<int>("MaxCharValue")
                    .HasColumnType("INTEGER");

                b.Property<int>("MinCharValue")
                    .HasColumnType("INTEGER");

                b.Property<string>("Name")
                    .HasColumnType("TEXT");

                b.Property<string>("Placeholder")
                    .HasColumnType("TEXT");

                b.Property<string>("PossibleValues")
                    .HasColumnType("TEXT");

                b.Property<string>("TextValue")
                    .HasColumnType("TEXT");

                b.Property<string>("Type")
                    .IsRequired()
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.HasIndex("AccountAttributesId");

                b.HasIndex("CreatedBy");

                b.HasIndex("DeletedBy");

                b.HasIndex("EditedBy");

                b.ToTable("EntityAttribute");
            });

        modelBuilder.Entity("ActivityDiscipline", b =>
            {
                b.HasOne("galneTra.Academics.Models.Studies.Activity", null)
                    .WithMany()
                    .HasForeignKey("ActivitiesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Studies.Discipline", null)
                    .WithMany()
                    .HasForeignKey("DisciplinesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("ActivityRoom", b =>
            {
                b.HasOne("galneTra.Academics.Models.Studies.Activity", null)
                    .WithMany()
                    .HasForeignKey("ActivitiesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Campus.Room", null)
                    .WithMany()
                    .HasForeignKey("RoomsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("ActivityStaff", b =>
            {
                b.HasOne("galneTra.Academics.Models.Studies.Activity", null)
                    .WithMany()
                    .HasForeignKey("ActivitiesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", null)
                    .WithMany()
                    .HasForeignKey("StaffsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("BankTransferPayment", b =>
            {
                b.HasOne("galneTra.Platform.Models.Economat.Payment", null)
                    .WithMany()
                    .HasForeignKey("ItemsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Economat.BankTransfer", null)
                    .WithMany()
                    .HasForeignKey("TransfersId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("CourseEnrollment", b =>
            {
                b.HasOne("galneTra.Academics.Models.Groups.Course", null)
                    .WithMany()
                    .HasForeignKey("CoursesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Enrollment", null)
                    .WithMany()
                    .HasForeignKey("EnrollmentsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("DisciplineStaff", b =>
            {
                b.HasOne("galneTra.Academics.Models.Studies.Discipline", null)
                    .WithMany()
                    .HasForeignKey("DisciplinesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", null)
                    .WithMany()
                    .HasForeignKey("SpecialistsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("DiscountPricing", b =>
            {
                b.HasOne("galneTra.Academics.Models.Finance.Discount", null)
                    .WithMany()
                    .HasForeignKey("DiscountsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Finance.Pricing", null)
                    .WithMany()
                    .HasForeignKey("PricingsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("GradeScaleGradingSystem", b =>
            {
                b.HasOne("galneTra.Academics.Models.Groups.GradingSystem", null)
                    .WithMany()
                    .HasForeignKey("GradingSystemId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.GradeScale", null)
                    .WithMany()
                    .HasForeignKey("ScalesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("LessonQcmQuestion", b =>
            {
                b.HasOne("galneTra.Academics.Models.Examinations.QcmQuestion", null)
                    .WithMany()
                    .HasForeignKey("EvaluationQuestionsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Studies.Lesson", null)
                    .WithMany()
                    .HasForeignKey("LessonsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("MembershipMembership", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", null)
                    .WithMany()
                    .HasForeignKey("MembershipId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", null)
                    .WithMany()
                    .HasForeignKey("SubId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityRoleClaim<long>", b =>
            {
                b.HasOne("Microsoft.AspNetCore.Identity.IdentityRole<long>", null)
                    .WithMany()
                    .HasForeignKey("RoleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserClaim<long>", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Claims")
                    .HasForeignKey("AccountId");

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("UserId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserLogin<long>", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Logins")
                    .HasForeignKey("AccountId");

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("UserId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserRole<long>", b =>
            {
                b.HasOne("Microsoft.AspNetCore.Identity.IdentityRole<long>", null)
                    .WithMany()
                    .HasForeignKey("RoleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("UserId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("Microsoft.AspNetCore.Identity.IdentityUserToken<long>", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("UserId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("PaycheckSalaries", b =>
            {
                b.HasOne("galneTra.Academics.Models.Hr.Paycheck", null)
                    .WithMany()
                    .HasForeignKey("PaychecksId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Hr.Salary", null)
                    .WithMany()
                    .HasForeignKey("SalariesId")
                    .OnDelete(DeleteBehavior.NoAction);
            });

        modelBuilder.Entity("PaymentPaymentTransfer", b =>
            {
                b.HasOne("galneTra.Platform.Models.Finance.Payments.Payment", null)
                    .WithMany()
                    .HasForeignKey("ItemsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.PaymentTransfer", null)
                    .WithMany()
                    .HasForeignKey("TransfersId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("QcmQuestionQcmTest", b =>
            {
                b.HasOne("galneTra.Academics.Models.Examinations.QcmTest", null)
                    .WithMany()
                    .HasForeignKey("QcmTestsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.QcmQuestion", null)
                    .WithMany()
                    .HasForeignKey("QuestionsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("QuestionSetResponse", b =>
            {
                b.HasOne("galneTra.Academics.Models.Examinations.Response", null)
                    .WithMany()
                    .HasForeignKey("ResponsesId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.QuestionSet", null)
                    .WithMany()
                    .HasForeignKey("SelectedSetsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("ScheduleStaff", b =>
            {
                b.HasOne("galneTra.Academics.Models.Schedules.Schedule", null)
                    .WithMany()
                    .HasForeignKey("SupervisingId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", null)
                    .WithMany()
                    .HasForeignKey("SupervisorsId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("ScheduleStaff1", b =>
            {
                b.HasOne("galneTra.Platform.Models.Hr.Staff", null)
                    .WithMany()
                    .HasForeignKey("GradersId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schedules.Schedule", null)
                    .WithMany()
                    .HasForeignKey("GradingId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Admission", b =>
            {
                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany()
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Cv")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Admissions.Admission", "CvId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Admissions.Education", "Education")
                    .WithMany()
                    .HasForeignKey("EducationId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany("Admissions")
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Photo")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Admissions.Admission", "PhotoId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Schools.Student", "Student")
                    .WithMany("Admissions")
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Campaign");

                b.Navigation("Cv");

                b.Navigation("Education");

                b.Navigation("Group");

                b.Navigation("Photo");

                b.Navigation("Student");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EduGroup", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Admissions.Education", "Education")
                    .WithMany("EduGroups")
                    .HasForeignKey("EducationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Education");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EduR", b =>
            {
                b.HasOne("galneTra.Academics.Models.Admissions.Admission", null)
                    .WithMany("Languages")
                    .HasForeignKey("AdmissionId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Education", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany("Educations")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Account");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EntranceRule", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany("Rules")
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Group");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.ProceedingStep", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Submission", b =>
            {
                b.HasOne("galneTra.Academics.Models.Admissions.Admission", "Admission")
                    .WithMany("Submissions")
                    .HasForeignKey("AdmissionId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Document")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Admissions.Submission", "DocumentId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Admissions.EntranceRule", "Rule")
                    .WithMany("Submissions")
                    .HasForeignKey("RuleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Admission");

                b.Navigation("Document");

                b.Navigation("Rule");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Campus.Building", b =>
            {
                b.HasOne("galneTra.Platform.Models.Geo.Address", "Address")
                    .WithMany()
                    .HasForeignKey("AddressId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schedules.Availability", "Availability")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Campus.Building", "AvailabilityId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.School", "School")
                    .WithMany("Buildings")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Address");

                b.Navigation("Availability");

                b.Navigation("School");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Campus.Room", b =>
            {
                b.HasOne("galneTra.Academics.Models.Schedules.Availability", "Availability")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Campus.Room", "AvailabilityId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Campus.Building", "Building")
                    .WithMany("Rooms")
                    .HasForeignKey("BuildingId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Availability");

                b.Navigation("Building");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Assiduity", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany("Assiduities")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schedules.Schedule", "Schedule")
                    .WithMany("Assiduities")
                    .HasForeignKey("ScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", "Staff")
                    .WithMany("Assiduities")
                    .HasForeignKey("StaffId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Account");

                b.Navigation("Schedule");

                b.Navigation("Staff");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Examination", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.ExaminationReportModel", "ReportModel")
                    .WithMany()
                    .HasForeignKey("ReportModelId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("ReportModel");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.ExaminationReportModel", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Term", "Term")
                    .WithMany()
                    .HasForeignKey("TermId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Term");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Mark", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Communication.Notification", "Notification")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Examinations.Mark", "NotificationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schedules.Schedule", "Schedule")
                    .WithMany("Marks")
                    .HasForeignKey("ScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", "Staff")
                    .WithMany("Marks")
                    .HasForeignKey("StaffId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.Student", "Student")
                    .WithMany("Marks")
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Notification");

                b.Navigation("Schedule");

                b.Navigation("Staff");

                b.Navigation("Student");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QcmQuestion", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Studies.Discipline", "Discipline")
                    .WithMany()
                    .HasForeignKey("DisciplineId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Discipline");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QcmTest", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schedules.Schedule", "Schedule")
                    .WithMany()
                    .HasForeignKey("ScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Schedule");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QuestionSet", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.QcmQuestion", "Question")
                    .WithMany("Sets")
                    .HasForeignKey("QuestionId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Question");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Response", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.QcmQuestion", "Question")
                    .WithMany("Responses")
                    .HasForeignKey("QuestionId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.Student", "Student")
                    .WithMany()
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Question");

                b.Navigation("Student");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.Discount", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Finance.Discount", "AmountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "DiscountedAmount")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Finance.Discount", "DiscountedAmountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Amount");

                b.Navigation("DiscountedAmount");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.GroupPaymentPlan", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany("PaymentPlans")
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.PaymentPlan", "PaymentPlan")
                    .WithMany()
                    .HasForeignKey("PaymentPlanId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Group");

                b.Navigation("PaymentPlan");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.Pricing", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Finance.Pricing", "AmountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Amount");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.PricingAttribute", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Finance.Pricing", null)
                    .WithMany("Attributes")
                    .HasForeignKey("PricingId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.PricingLimit", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Finance.Pricing", null)
                    .WithMany("Limits")
                    .HasForeignKey("PricingId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Course", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Studies.Discipline", "Discipline")
                    .WithMany("Courses")
                    .HasForeignKey("DisciplineId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany("Courses")
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Discipline");

                b.Navigation("Group");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.EducationSystem", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.EnrollmentSetting", "Enrollment")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Groups.EducationSystem", "EnrollmentId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Groups.GradingSystem", "GradingSystem")
                    .WithMany()
                    .HasForeignKey("GradingSystemId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.School", "School")
                    .WithMany()
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Enrollment");

                b.Navigation("GradingSystem");

                b.Navigation("School");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Enrollment", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Approvals.Approval", "Approval")
                    .WithMany()
                    .HasForeignKey("ApprovalId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany()
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany("Enrollments")
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Finance.GroupPaymentPlan", "Plan")
                    .WithMany()
                    .HasForeignKey("PlanId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schools.Student", "Student")
                    .WithMany("Enrollments")
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Approval");

                b.Navigation("Campaign");

                b.Navigation("Group");

                b.Navigation("Plan");

                b.Navigation("Student");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.EnrollmentSetting", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.OwnsOne("galneTra.Academics.Models.Groups.BillingRequirements", "Billing", b1 =>
                    {
                        b1.Property<long>("EnrollmentSettingId")
                            .HasColumnType("INTEGER");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<bool>("RequiresPlanOnEnrollment")
                            .HasColumnType("INTEGER");

                        b1.HasKey("EnrollmentSettingId");

                        b1.ToTable("EnrollmentSetting");

                        b1.WithOwner()
                            .HasForeignKey("EnrollmentSettingId");
                    });

                b.OwnsOne("galneTra.Academics.Models.Groups.EnrollmentRequirements", "Requirement", b1 =>
                    {
                        b1.Property<long>("EnrollmentSettingId")
                            .HasColumnType("INTEGER");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<bool>("ParallelGroupAllowed")
                            .HasColumnType("INTEGER");

                        b1.Property<bool>("ParallelSectionAllowed")
                            .HasColumnType("INTEGER");

                        b1.Property<bool>("ParallelTrackAllowed")
                            .HasColumnType("INTEGER");

                        b1.Property<bool>("PreviousLevelCompletionRequired")
                            .HasColumnType("INTEGER");

                        b1.HasKey("EnrollmentSettingId");

                        b1.ToTable("EnrollmentSetting");

                        b1.WithOwner()
                            .HasForeignKey("EnrollmentSettingId");
                    });

                b.Navigation("Billing");

                b.Navigation("Requirement");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.GradeScale", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.GradingSystem", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Group", b =>
            {
                b.HasOne("galneTra.Academics.Models.Schedules.Availability", "Availability")
                    .WithMany()
                    .HasForeignKey("AvailabilityId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "PreviewGroup")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Groups.Group", "PreviewGroupId");

                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Section", "Section")
                    .WithMany()
                    .HasForeignKey("SectionId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Groups.Track", "Track")
                    .WithMany("Groups")
                    .HasForeignKey("TrackId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Availability");

                b.Navigation("PreviewGroup");

                b.Navigation("Section");

                b.Navigation("Track");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.GroupActivity", b =>
            {
                b.HasOne("galneTra.Academics.Models.Studies.Activity", "Activity")
                    .WithMany("Groups")
                    .HasForeignKey("ActivityId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany("Activities")
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Activity");

                b.Navigation("Group");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Track", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.EducationSystem", "EducationSystem")
                    .WithMany()
                    .HasForeignKey("EducationSystemId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schools.School", "School")
                    .WithMany("Tracks")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("EducationSystem");

                b.Navigation("School");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Hr.Paycheck", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.Payment", "Payment")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Hr.Paycheck", "PaymentId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Hr.Staff", "Staff")
                    .WithMany("Paychecks")
                    .HasForeignKey("StaffId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Total")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Hr.Paycheck", "TotalId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Payment");

                b.Navigation("Staff");

                b.Navigation("Total");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Hr.Salary", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Hr.Salary", "AmountId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Studies.Discipline", "Discipline")
                    .WithMany()
                    .HasForeignKey("DisciplineId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany()
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "HourPay")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Hr.Salary", "HourPayId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Hr.Staff", "Staff")
                    .WithMany("Salaries")
                    .HasForeignKey("StaffId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Amount");

                b.Navigation("Discipline");

                b.Navigation("Group");

                b.Navigation("HourPay");

                b.Navigation("Staff");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schedules.Availability", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.Student", null)
                    .WithMany("Availability")
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.ClientCascade);
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schedules.Schedule", b =>
            {
                b.HasOne("galneTra.Academics.Models.Studies.Activity", "Activity")
                    .WithMany("Schedules")
                    .HasForeignKey("ActivityId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Communication.Standard.Models.Chat", "Chat")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Schedules.Schedule", "ChatId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Studies.Discipline", "Discipline")
                    .WithMany("Schedules")
                    .HasForeignKey("DisciplineId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.Examination", null)
                    .WithMany("Schedules")
                    .HasForeignKey("ExaminationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Folder")
                    .WithMany()
                    .HasForeignKey("FolderId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Calendar.RRule", "RRule")
                    .WithMany()
                    .HasForeignKey("RRuleId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Campus.Room", "Room")
                    .WithMany()
                    .HasForeignKey("RoomId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Hr.Staff", "Teacher")
                    .WithMany("Schedules")
                    .HasForeignKey("TeacherId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Activity");

                b.Navigation("Chat");

                b.Navigation("Discipline");

                b.Navigation("Folder");

                b.Navigation("RRule");

                b.Navigation("Room");

                b.Navigation("Teacher");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schools.School", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Schools")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Geo.Address", "Address")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Schools.School", "AddressId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Logo")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Schools.School", "LogoId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Schools.SchoolSetting", "Setting")
                    .WithMany()
                    .HasForeignKey("SettingId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Address");

                b.Navigation("Logo");

                b.Navigation("Organization");

                b.Navigation("Setting");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schools.Student", b =>
            {
                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "AccountBook")
                    .WithOne()
                    .HasForeignKey("galneTra.Academics.Models.Schools.Student", "AccountBookId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany("Students")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Approvals.Approval", "Approval")
                    .WithMany()
                    .HasForeignKey("ApprovalId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.School", "School")
                    .WithMany("Students")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Account");

                b.Navigation("AccountBook");

                b.Navigation("Approval");

                b.Navigation("School");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Activity", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.ExaminationReportModel", null)
                    .WithMany("Activities")
                    .HasForeignKey("ExaminationReportModelId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schools.School", "School")
                    .WithMany("Activities")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("School");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Chapter", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Studies.Lesson", "Lesson")
                    .WithMany("Chapters")
                    .HasForeignKey("LessonId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Lesson");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Class", b =>
            {
                b.HasOne("galneTra.Academics.Models.Studies.Activity", "Activity")
                    .WithMany("Classes")
                    .HasForeignKey("ActivityId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany()
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Studies.Discipline", "Discipline")
                    .WithMany("Classes")
                    .HasForeignKey("DisciplineId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany()
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Term", "Term")
                    .WithMany()
                    .HasForeignKey("TermId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Activity");

                b.Navigation("Campaign");

                b.Navigation("Discipline");

                b.Navigation("Group");

                b.Navigation("Term");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Discipline", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Examinations.ExaminationReportModel", null)
                    .WithMany("Disciplines")
                    .HasForeignKey("ExaminationReportModelId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schedules.Availability", "ScheduleOption")
                    .WithMany()
                    .HasForeignKey("ScheduleOptionId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("ScheduleOption");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Lesson", b =>
            {
                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany()
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Studies.Discipline", "Discipline")
                    .WithMany("Lessons")
                    .HasForeignKey("DisciplineId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Campaign");

                b.Navigation("Discipline");
            });

        modelBuilder.Entity("galneTra.Communication.Standard.Models.Chat", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Chats")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", "Membership")
                    .WithMany()
                    .HasForeignKey("MembershipId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Membership");
            });

        modelBuilder.Entity("galneTra.Communication.Standard.Models.Message", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Messages")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("SeenMessages")
                    .HasForeignKey("AccountId1")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Communication.Standard.Models.Chat", "Chat")
                    .WithMany("Messages")
                    .HasForeignKey("ChatId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "File")
                    .WithOne()
                    .HasForeignKey("galneTra.Communication.Standard.Models.Message", "FileId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Owner")
                    .WithMany()
                    .HasForeignKey("OwnerId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Communication.Standard.Models.Message", null)
                    .WithMany("Replies")
                    .HasForeignKey("ParentMessageId");

                b.Navigation("Chat");

                b.Navigation("File");

                b.Navigation("Owner");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Analytics.Dashboard", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Owner")
                    .WithMany()
                    .HasForeignKey("OwnerId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Owner");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Analytics.Widget", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Analytics.Dashboard", "Dashboard")
                    .WithMany("Widgets")
                    .HasForeignKey("DashboardId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Dashboard");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Calendar.DateSpan", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", null)
                    .WithMany("Holidays")
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("galneTra.Platform.Models.Calendar.RRule", "RRule")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Calendar.DateSpan", "RRuleId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schools.School", null)
                    .WithMany("Holidays")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("RRule");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Calendar.RRule", b =>
            {
                b.HasOne("galneTra.Academics.Models.Schedules.Availability", null)
                    .WithMany("RRules")
                    .HasForeignKey("AvailabilityId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.DeliveryBatch", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Error", "Error")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Communication.DeliveryBatch", "ErrorId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Error");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.DeliveryItem", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany()
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", "BackgroundJob")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Communication.DeliveryItem", "BackgroundJobId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Communication.DeliveryBatch", "Batch")
                    .WithMany("Items")
                    .HasForeignKey("BatchId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", null)
                    .WithMany("Deliveries")
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("galneTra.Academics.Models.Schools.School", null)
                    .WithMany("Deliveries")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.OwnsOne("galneTra.Platform.Models.Communication.EmailDeliveryDetails", "EmailDetails", b1 =>
                    {
                        b1.Property<long>("DeliveryItemId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Body")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Email")
                            .HasColumnType("TEXT");

                        b1.Property<string>("From")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Host")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Model")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Name")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Referrer")
                            .HasColumnType("TEXT");

                        b1.Property<string>("ReplyTo")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Subject")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Template")
                            .IsRequired()
                            .HasColumnType("TEXT");

                        b1.HasKey("DeliveryItemId");

                        b1.ToTable("DeliveryItem");

                        b1.WithOwner()
                            .HasForeignKey("DeliveryItemId");
                    });

                b.OwnsOne("galneTra.Platform.Models.Communication.SmsDeliveryDetails", "SmsDetails", b1 =>
                    {
                        b1.Property<long>("DeliveryItemId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Body")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Country")
                            .IsRequired()
                            .HasColumnType("TEXT");

                        b1.Property<string>("From")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Name")
                            .HasColumnType("TEXT");

                        b1.Property<string>("PhoneNumber")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Provider")
                            .IsRequired()
                            .HasColumnType("TEXT");

                        b1.Property<int>("Quantity")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Route")
                            .HasColumnType("TEXT");

                        b1.HasKey("DeliveryItemId");

                        b1.ToTable("DeliveryItem");

                        b1.WithOwner()
                            .HasForeignKey("DeliveryItemId");
                    });

                b.Navigation("Account");

                b.Navigation("BackgroundJob");

                b.Navigation("Batch");

                b.Navigation("EmailDetails");

                b.Navigation("SmsDetails");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.EmailServiceProvider", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", null)
                    .WithMany("Providers")
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.School", null)
                    .WithMany("Providers")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.ClientCascade);
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.Notification", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany()
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Communication.Operation", "Operation")
                    .WithMany("Notifications")
                    .HasForeignKey("OperationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Account");

                b.Navigation("Operation");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.NotificationPreference", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.Operation", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Cost")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Communication.Operation", "AmountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", null)
                    .WithMany("History")
                    .HasForeignKey("BackgroundJobId")
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Error", "Error")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Communication.Operation", "ErrorId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Communication.NotificationPreference", null)
                    .WithMany("NoOps")
                    .HasForeignKey("NotificationPreferenceId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Finance.Payments.Payment", "Payment")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Communication.Operation", "PaymentId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Platform.Jobs.JobAgent", null)
                    .WithMany("History")
                    .HasForeignKey("RunnerEntryId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Cost");

                b.Navigation("Error");

                b.Navigation("Payment");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.Socials.FeedBack", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("FeedBacks")
                    .HasForeignKey("AccountId1")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.BankTransfer", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Communication.Operation", "Operation")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Economat.BankTransfer", "OperationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Finance.Settings.BankAccount", "Source")
                    .WithMany()
                    .HasForeignKey("SourceId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Settings.BankAccount", "Target")
                    .WithMany()
                    .HasForeignKey("TargetId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Operation");

                b.Navigation("Source");

                b.Navigation("Target");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.BillingPlan", b =>
            {
                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany("BillingPlans")
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Campaign");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.InvoiceItem", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Economat.InvoiceItem", "AmountId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Discount")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Economat.InvoiceItem", "DiscountId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Economat.BillingPlan", "Plan")
                    .WithMany("Items")
                    .HasForeignKey("PlanId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schools.Student", "Student")
                    .WithMany("Fees")
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "UnitCost")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Economat.InvoiceItem", "UnitCostId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Amount");

                b.Navigation("Discount");

                b.Navigation("Plan");

                b.Navigation("Student");

                b.Navigation("UnitCost");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.Payment", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Economat.Payment", "AmountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Finance.Settings.BankAccount", "BankAccount")
                    .WithMany()
                    .HasForeignKey("BankAccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Economat.InvoiceItem", "Item")
                    .WithMany("Installments")
                    .HasForeignKey("ItemId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Owner")
                    .WithMany()
                    .HasForeignKey("OwnerId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Hr.Paycheck", "Paycheck")
                    .WithMany()
                    .HasForeignKey("PaycheckId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.OwnsOne("galneTra.Platform.Models.Finance.Settings.BankDepositDetails", "BankDetails", b1 =>
                    {
                        b1.Property<long>("PaymentId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Description")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Name")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Number")
                            .HasColumnType("TEXT");

                        b1.HasKey("PaymentId");

                        b1.ToTable("Payments");

                        b1.WithOwner()
                            .HasForeignKey("PaymentId");
                    });

                b.OwnsOne("galneTra.Platform.Models.Finance.Settings.PayPalInvoiceDetails", "PayPalDetails", b1 =>
                    {
                        b1.Property<long>("PaymentId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("CustomerId")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("InvoiceId")
                            .HasColumnType("TEXT");

                        b1.HasKey("PaymentId");

                        b1.ToTable("Payments");

                        b1.WithOwner()
                            .HasForeignKey("PaymentId");
                    });

                b.OwnsOne("galneTra.Platform.Models.Finance.Settings.StripePaymentDetails", "StripeDetails", b1 =>
                    {
                        b1.Property<long>("PaymentId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("CustomerId")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("PaymentIntentId")
                            .HasColumnType("TEXT");

                        b1.HasKey("PaymentId");

                        b1.ToTable("Payments");

                        b1.WithOwner()
                            .HasForeignKey("PaymentId");
                    });

                b.Navigation("Amount");

                b.Navigation("BankAccount");

                b.Navigation("BankDetails");

                b.Navigation("Item");

                b.Navigation("Owner");

                b.Navigation("PayPalDetails");

                b.Navigation("Paycheck");

                b.Navigation("StripeDetails");
            });

        modelBuilder.Entity("galneTra.Platform.Models.FileSystems.DocumentTemplate", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "File")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.FileSystems.DocumentTemplate", "FileId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Owner", "Owner")
                    .WithMany()
                    .HasForeignKey("OwnerId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("File");

                b.Navigation("Owner");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.AccountBook", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("AccountBooks")
                    .HasForeignKey("AccountAccountBooksId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Finance.Settings.BankAccount", "Bank")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Finance.Payments.AccountBook", "BankId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DisabledBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "Parent")
                    .WithMany("Children")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Bank");

                b.Navigation("Organization");

                b.Navigation("Parent");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.Invoice", b =>
            {
                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "AccountBook")
                    .WithMany("Invoices")
                    .HasForeignKey("AccountBookId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Finance.Payments.Invoice", "AmountId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.Invoice", "Parent")
                    .WithMany("Children")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Finance.Payments.PaymentPlan", "PaymentPlan")
                    .WithMany("Invoices")
                    .HasForeignKey("PaymentPlanId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("AccountBook");

                b.Navigation("Amount");

                b.Navigation("Parent");

                b.Navigation("PaymentPlan");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.InvoiceLine", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Finance.Payments.InvoiceLine", "AmountId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.Invoice", null)
                    .WithMany("Lines")
                    .HasForeignKey("InvoiceId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "UnitCost")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Finance.Payments.InvoiceLine", "UnitCostId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Amount");

                b.Navigation("UnitCost");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.Payment", b =>
            {
                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "AccountBook")
                    .WithMany("Entries")
                    .HasForeignKey("AccountBookId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "Amount")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Finance.Payments.Payment", "AmountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.Invoice", "Invoice")
                    .WithMany("Installments")
                    .HasForeignKey("InvoiceId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.Currencies.Money", "UnitCost")
                    .WithMany()
                    .HasForeignKey("UnitCostId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.OwnsOne("galneTra.Platform.Models.Finance.Settings.BankDepositDetails", "BankDetails", b1 =>
                    {
                        b1.Property<long>("PaymentId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Description")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Name")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Number")
                            .HasColumnType("TEXT");

                        b1.HasKey("PaymentId");

                        b1.ToTable("Payment");

                        b1.WithOwner()
                            .HasForeignKey("PaymentId");
                    });

                b.OwnsOne("galneTra.Platform.Models.Finance.Settings.PayPalInvoiceDetails", "PayPalDetails", b1 =>
                    {
                        b1.Property<long>("PaymentId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("CustomerId")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("InvoiceId")
                            .HasColumnType("TEXT");

                        b1.HasKey("PaymentId");

                        b1.ToTable("Payment");

                        b1.WithOwner()
                            .HasForeignKey("PaymentId");
                    });

                b.OwnsOne("galneTra.Platform.Models.Finance.Settings.StripePaymentDetails", "StripeDetails", b1 =>
                    {
                        b1.Property<long>("PaymentId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("CustomerId")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("PaymentIntentId")
                            .HasColumnType("TEXT");

                        b1.HasKey("PaymentId");

                        b1.ToTable("Payment");

                        b1.WithOwner()
                            .HasForeignKey("PaymentId");
                    });

                b.OwnsOne("galneTra.Platform.Models.Finance.Settings.PaystackPaymentDetails", "PaystackDetails", b1 =>
                    {
                        b1.Property<long>("PaymentId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("AuthorizationCode")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Channel")
                            .HasColumnType("TEXT");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("Provider")
                            .HasColumnType("TEXT");

                        b1.Property<string>("Reference")
                            .HasColumnType("TEXT");

                        b1.Property<string>("SubaccountCode")
                            .HasColumnType("TEXT");

                        b1.HasKey("PaymentId");

                        b1.ToTable("Payment");

                        b1.WithOwner()
                            .HasForeignKey("PaymentId");
                    });

                b.Navigation("AccountBook");

                b.Navigation("Amount");

                b.Navigation("BankDetails");

                b.Navigation("Invoice");

                b.Navigation("PayPalDetails");

                b.Navigation("PaystackDetails");

                b.Navigation("StripeDetails");

                b.Navigation("UnitCost");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.PaymentPlan", b =>
            {
                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany()
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Calendar.RRule", "RRule")
                    .WithMany()
                    .HasForeignKey("RRuleId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Campaign");

                b.Navigation("RRule");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.PaymentPlanSubscription", b =>
            {
                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "AccountBook")
                    .WithMany("Subscriptions")
                    .HasForeignKey("AccountBookId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.PaymentPlan", "PaymentPlan")
                    .WithMany("Subscriptions")
                    .HasForeignKey("PaymentPlanId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("AccountBook");

                b.Navigation("PaymentPlan");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.PaymentTransfer", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Communication.Operation", "Operation")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Finance.Payments.PaymentTransfer", "OperationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "Source")
                    .WithMany()
                    .HasForeignKey("SourceId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "Target")
                    .WithMany()
                    .HasForeignKey("TargetId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Operation");

                b.Navigation("Source");

                b.Navigation("Target");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Settings.BankAccount", b =>
            {
                b.HasOne("galneTra.Platform.Models.Communication.Operation", "Approbation")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Finance.Settings.BankAccount", "ApprobationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Approbation");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Settings.FinancialYear", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Geo.Address", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Geo.SocialLinks", "SocialLinks")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Geo.Address", "SocialLinksId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Models.Geo.Zones.Zone", "Zone")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Geo.Address", "ZoneId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.Navigation("SocialLinks");

                b.Navigation("Zone");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Geo.SocialLinks", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Geo.Zones.Zone", b =>
            {
                b.HasOne("galneTra.Platform.Standard.Models.Geo.Coordinate", "Coordinate")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Geo.Zones.Zone", "CoordinateId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Flag")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Geo.Zones.Zone", "FlagId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", null)
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Restrict)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Geo.Polygon", null)
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Geo.Zones.Zone", "PolygonId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Models.Geo.Zones.Zone", null)
                    .WithMany("Zones")
                    .HasForeignKey("ZoneId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.Navigation("Coordinate");

                b.Navigation("Flag");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.JobPosition", b =>
            {
                b.HasOne("galneTra.Platform.Models.Geo.Address", "Address")
                    .WithMany()
                    .HasForeignKey("AddressId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", null)
                    .WithMany("Experiences")
                    .HasForeignKey("StaffId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Address");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.Staff", b =>
            {
                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "AccountBook")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Hr.Staff", "AccountBookId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany("Staffs")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Approvals.Approval", "Approval")
                    .WithMany()
                    .HasForeignKey("ApprovalId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schedules.Availability", "Availability")
                    .WithMany()
                    .HasForeignKey("AvailabilityId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.JobPosition", "JobPosition")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Hr.Staff", "JobPositionId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany("Staffs")
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.SetNull);

                b.HasOne("galneTra.Academics.Models.Schools.School", "School")
                    .WithMany("Staffs")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Hr.Staff", "Supervisor")
                    .WithMany()
                    .HasForeignKey("SupervisorId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.OwnsOne("galneTra.Platform.Models.Hr.PreRegistration", "PreRegistration", b1 =>
                    {
                        b1.Property<long>("StaffId")
                            .HasColumnType("INTEGER");

                        b1.Property<string>("FirstName")
                            .HasColumnType("TEXT");

                        b1.Property<string>("LastName")
                            .HasColumnType("TEXT");

                        b1.HasKey("StaffId");

                        b1.ToTable("Staff");

                        b1.WithOwner()
                            .HasForeignKey("StaffId");
                    });

                b.Navigation("Account");

                b.Navigation("AccountBook");

                b.Navigation("Approval");

                b.Navigation("Availability");

                b.Navigation("JobPosition");

                b.Navigation("Organization");

                b.Navigation("PreRegistration");

                b.Navigation("School");

                b.Navigation("Supervisor");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.Team", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", "Membership")
                    .WithMany()
                    .HasForeignKey("MembershipId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", null)
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Team", "Parent")
                    .WithMany("Children")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Membership");

                b.Navigation("Parent");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Campaign", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany("Campaigns")
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.SetNull);

                b.HasOne("galneTra.Academics.Models.Schools.School", null)
                    .WithMany("Campaigns")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Section", "Section")
                    .WithMany("Campaigns")
                    .HasForeignKey("SectionId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Organization");

                b.Navigation("Section");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Section", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Schools.School", null)
                    .WithMany("Sections")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Organization");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Term", b =>
            {
                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany("Terms")
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Campaign");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.DocumentHeader", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.LegalProfile", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Approvals.Approval", "Approval")
                    .WithMany()
                    .HasForeignKey("ApprovalId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Folder")
                    .WithMany()
                    .HasForeignKey("FolderId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Approval");

                b.Navigation("Folder");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Organization", b =>
            {
                b.HasOne("galneTra.Platform.Models.Finance.Payments.AccountBook", "AccountBook")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Organizations.Organization", "AccountBookId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Geo.Address", "Address")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Organizations.Organization", "AddressId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Folder")
                    .WithMany()
                    .HasForeignKey("FolderId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Organizations.LegalProfile", "LegalProfile")
                    .WithMany()
                    .HasForeignKey("LegalProfileId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Logo")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Organizations.Organization", "LogoId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", "Membership")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Organizations.Organization", "MembershipId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Parent")
                    .WithMany("Children")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Hr.Staff", "Principal")
                    .WithMany()
                    .HasForeignKey("PrincipalId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Organizations.OrganizationSetting", "Setting")
                    .WithMany()
                    .HasForeignKey("SettingId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("AccountBook");

                b.Navigation("Address");

                b.Navigation("Folder");

                b.Navigation("LegalProfile");

                b.Navigation("Logo");

                b.Navigation("Membership");

                b.Navigation("Parent");

                b.Navigation("Principal");

                b.Navigation("Setting");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.OrganizationSetting", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Shared.CulturePreference", "Culture")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Organizations.OrganizationSetting", "CultureId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Organizations.DocumentHeader", "DocumentHeader")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Organizations.OrganizationSetting", "DocumentHeaderId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Culture");

                b.Navigation("DocumentHeader");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Program", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Approvals.Approval", "Approval")
                    .WithMany()
                    .HasForeignKey("ApprovalId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Logo")
                    .WithMany()
                    .HasForeignKey("LogoId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Approval");

                b.Navigation("Logo");

                b.Navigation("Organization");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.DataProtection.BackupPolicy", null)
                    .WithMany("Jobs")
                    .HasForeignKey("BackupPolicyId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Shared.CulturePreference", "Culture")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", "CultureId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", "PreviousBackgroundJob")
                    .WithMany()
                    .HasForeignKey("PreviousBackgroundJobId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Culture");

                b.Navigation("PreviousBackgroundJob");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Platform.Jobs.JobAgent", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Schools.AcademicPreference", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.OwnsOne("galneTra.Platform.Models.Schools.EnrollmentRequirements", "Enrollment", b1 =>
                    {
                        b1.Property<long>("AcademicPreferenceId")
                            .HasColumnType("INTEGER");

                        b1.Property<long>("Id")
                            .HasColumnType("INTEGER");

                        b1.Property<bool>("RequiresBillingPlanOnEnrollment")
                            .HasColumnType("INTEGER");

                        b1.HasKey("AcademicPreferenceId");

                        b1.ToTable("AcademicPreference");

                        b1.WithOwner()
                            .HasForeignKey("AcademicPreferenceId");
                    });

                b.Navigation("Enrollment");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Schools.SchoolSetting", b =>
            {
                b.HasOne("galneTra.Platform.Models.Schools.AcademicPreference", "Academic")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Schools.SchoolSetting", "AcademicId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Shared.CulturePreference", "Culture")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Schools.SchoolSetting", "CultureId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Academic");

                b.Navigation("Culture");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Approvals.Approval", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("ApprovedBy")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Owner", "Approver")
                    .WithMany()
                    .HasForeignKey("ApproverId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Communication.Operation", "Operation")
                    .WithMany()
                    .HasForeignKey("OperationId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", null)
                    .WithMany("Approvals")
                    .HasForeignKey("StaffId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Approver");

                b.Navigation("Operation");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Auditing.AuditTrail", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Audits")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Communication.Operation", "Operation")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Auditing.AuditTrail", "OperationId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Schools.School", null)
                    .WithMany("Audits")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Operation");

                b.Navigation("Organization");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Authorization.Permission", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", "Grantor")
                    .WithMany()
                    .HasForeignKey("GrantorId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", "Membership")
                    .WithMany()
                    .HasForeignKey("MembershipId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Grantor");

                b.Navigation("Membership");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.DataProtection.BackupPolicy", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Account", b =>
            {
                b.HasOne("galneTra.Platform.Models.Geo.Address", "Address")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Account", "AddressId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.BiometricInfo", "Biometric")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Account", "BiometricId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Folder")
                    .WithMany()
                    .HasForeignKey("FolderId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Membership", "Membership")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Account", "MembershipId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Parent")
                    .WithMany()
                    .HasForeignKey("ParentId");

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Photo")
                    .WithMany()
                    .HasForeignKey("PhotoId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Preference", "Preference")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Account", "PreferenceId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.SecurityPin", "SecurityPin")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Account", "SecurityPinId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Address");

                b.Navigation("Biometric");

                b.Navigation("Folder");

                b.Navigation("Membership");

                b.Navigation("Parent");

                b.Navigation("Photo");

                b.Navigation("Preference");

                b.Navigation("SecurityPin");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.AuthPreference", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.BillingPreference", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.BiometricInfo", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Face")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "FaceId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "FingerPrintLeft")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "FingerPrintLeftId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "FingerPrintRight")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "FingerPrintRightId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "FingerPrintThumbs")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "FingerPrintThumbsId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "NationalIdRecto")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "NationalIdRectoId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "NationalIdVerso")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "NationalIdVersoId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "PassportRecto")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "PassportRectoId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "PassportVerso")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.BiometricInfo", "PassportVersoId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.Navigation("Face");

                b.Navigation("FingerPrintLeft");

                b.Navigation("FingerPrintRight");

                b.Navigation("FingerPrintThumbs");

                b.Navigation("NationalIdRecto");

                b.Navigation("NationalIdVerso");

                b.Navigation("PassportRecto");

                b.Navigation("PassportVerso");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.IdentityGroup", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("IdentityGroups")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Group", "Group")
                    .WithMany()
                    .HasForeignKey("GroupId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.IdentityGroup", null)
                    .WithMany("IdentityGroups")
                    .HasForeignKey("IdentityGroupId");

                b.HasOne("galneTra.Academics.Models.Schools.School", "School")
                    .WithMany("IdentityGroups")
                    .HasForeignKey("SchoolId")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Groups.Track", "Track")
                    .WithMany()
                    .HasForeignKey("TrackId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Group");

                b.Navigation("School");

                b.Navigation("Track");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Membership", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Owner", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany()
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Account");

                b.Navigation("Organization");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Preference", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.AuthPreference", "Auth")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Preference", "AuthId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.BillingPreference", "Billing")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Preference", "BillingId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Shared.CulturePreference", "Culture")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Preference", "CultureId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Settings.EmailPreference", "EmailPreference")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Preference", "EmailPreferenceId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Communication.NotificationPreference", "Notification")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Security.Identity.Preference", "NotificationId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Auth");

                b.Navigation("Billing");

                b.Navigation("Culture");

                b.Navigation("EmailPreference");

                b.Navigation("Notification");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.SecurityPin", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Models.Shared.Drafts.Draft", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", null)
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.NoAction);
            });

        modelBuilder.Entity("galneTra.Platform.Models.Shared.Rules.RuleSetting", b =>
            {
                b.HasOne("galneTra.Platform.Models.Organizations.Campaigns.Campaign", "Campaign")
                    .WithMany()
                    .HasForeignKey("CampaignId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Organizations.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("OrganizationId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Geo.Zones.Zone", "Zone")
                    .WithMany()
                    .HasForeignKey("ZoneId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Campaign");

                b.Navigation("Organization");

                b.Navigation("Zone");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Comment", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany("Comments")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Social.Post", "Post")
                    .WithMany("Comments")
                    .HasForeignKey("PostId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.Navigation("Account");

                b.Navigation("Post");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Like", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany("Likes")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Social.Post", "Post")
                    .WithMany("Likes")
                    .HasForeignKey("PostId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.Navigation("Account");

                b.Navigation("Post");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Post", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", "Account")
                    .WithMany("Posts")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Document")
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Models.Social.Post", "DocumentId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.Navigation("Account");

                b.Navigation("Document");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Rating", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Ratings")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Hr.Staff", null)
                    .WithMany("Ratings")
                    .HasForeignKey("StaffId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schools.Student", null)
                    .WithMany("Ratings")
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.ClientCascade);
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Currencies.Money", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Entities.DbObject", b =>
            {
                b.HasOne("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", null)
                    .WithMany("MethodGenericArguments")
                    .HasForeignKey("MethodGenericArgumentsId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", null)
                    .WithMany("MethodParameters")
                    .HasForeignKey("MethodParametersId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Communication.Operation", null)
                    .WithMany("Items")
                    .HasForeignKey("OperationId");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.FileSystems.FileEntry", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Files")
                    .HasForeignKey("AccountId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Academics.Models.Admissions.EduGroup", null)
                    .WithMany("Documents")
                    .HasForeignKey("EduGroupId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Admissions.Education", null)
                    .WithMany("Documents")
                    .HasForeignKey("EducationId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Studies.Lesson", null)
                    .WithMany("Files")
                    .HasForeignKey("LessonId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Parent")
                    .WithMany("Children")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Academics.Models.Examinations.QuestionSet", null)
                    .WithOne("Illustration")
                    .HasForeignKey("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "QuestionSetIllustration")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Academics.Models.Schools.Student", null)
                    .WithMany("Documents")
                    .HasForeignKey("StudentId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Parent");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Geo.Coordinate", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.Geo.Polygon", null)
                    .WithMany("Coordinates")
                    .HasForeignKey("PolygonId")
                    .OnDelete(DeleteBehavior.SetNull);

                b.HasOne("galneTra.Platform.Standard.Models.Geo.Coordinate", null)
                    .WithOne()
                    .HasForeignKey("galneTra.Platform.Standard.Models.Geo.Coordinate", "PreviousId");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Geo.Polygon", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Standard.Models.FileSystems.FileEntry", "Image")
                    .WithMany()
                    .HasForeignKey("ImageId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.Navigation("Image");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Settings.ConfigItem", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Settings.EmailPreference", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Shared.CulturePreference", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Shared.EntityAttribute", b =>
            {
                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany("Attributes")
                    .HasForeignKey("AccountAttributesId")
                    .OnDelete(DeleteBehavior.ClientCascade);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("CreatedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("DeletedBy")
                    .OnDelete(DeleteBehavior.NoAction);

                b.HasOne("galneTra.Platform.Models.Security.Identity.Account", null)
                    .WithMany()
                    .HasForeignKey("EditedBy")
                    .OnDelete(DeleteBehavior.NoAction)
                    .IsRequired();
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Admission", b =>
            {
                b.Navigation("Languages");

                b.Navigation("Submissions");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EduGroup", b =>
            {
                b.Navigation("Documents");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.Education", b =>
            {
                b.Navigation("Documents");

                b.Navigation("EduGroups");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Admissions.EntranceRule", b =>
            {
                b.Navigation("Submissions");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Campus.Building", b =>
            {
                b.Navigation("Rooms");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.Examination", b =>
            {
                b.Navigation("Schedules");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.ExaminationReportModel", b =>
            {
                b.Navigation("Activities");

                b.Navigation("Disciplines");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QcmQuestion", b =>
            {
                b.Navigation("Responses");

                b.Navigation("Sets");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Examinations.QuestionSet", b =>
            {
                b.Navigation("Illustration");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Finance.Pricing", b =>
            {
                b.Navigation("Attributes");

                b.Navigation("Limits");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Group", b =>
            {
                b.Navigation("Activities");

                b.Navigation("Admissions");

                b.Navigation("Courses");

                b.Navigation("Enrollments");

                b.Navigation("PaymentPlans");

                b.Navigation("Rules");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Groups.Track", b =>
            {
                b.Navigation("Groups");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schedules.Availability", b =>
            {
                b.Navigation("RRules");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schedules.Schedule", b =>
            {
                b.Navigation("Assiduities");

                b.Navigation("Marks");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schools.School", b =>
            {
                b.Navigation("Activities");

                b.Navigation("Audits");

                b.Navigation("Buildings");

                b.Navigation("Campaigns");

                b.Navigation("Deliveries");

                b.Navigation("Holidays");

                b.Navigation("IdentityGroups");

                b.Navigation("Providers");

                b.Navigation("Sections");

                b.Navigation("Staffs");

                b.Navigation("Students");

                b.Navigation("Tracks");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Schools.Student", b =>
            {
                b.Navigation("Admissions");

                b.Navigation("Availability");

                b.Navigation("Documents");

                b.Navigation("Enrollments");

                b.Navigation("Fees");

                b.Navigation("Marks");

                b.Navigation("Ratings");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Activity", b =>
            {
                b.Navigation("Classes");

                b.Navigation("Groups");

                b.Navigation("Schedules");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Discipline", b =>
            {
                b.Navigation("Classes");

                b.Navigation("Courses");

                b.Navigation("Lessons");

                b.Navigation("Schedules");
            });

        modelBuilder.Entity("galneTra.Academics.Models.Studies.Lesson", b =>
            {
                b.Navigation("Chapters");

                b.Navigation("Files");
            });

        modelBuilder.Entity("galneTra.Communication.Standard.Models.Chat", b =>
            {
                b.Navigation("Messages");
            });

        modelBuilder.Entity("galneTra.Communication.Standard.Models.Message", b =>
            {
                b.Navigation("Replies");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Analytics.Dashboard", b =>
            {
                b.Navigation("Widgets");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.DeliveryBatch", b =>
            {
                b.Navigation("Items");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.NotificationPreference", b =>
            {
                b.Navigation("NoOps");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Communication.Operation", b =>
            {
                b.Navigation("Items");

                b.Navigation("Notifications");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.BillingPlan", b =>
            {
                b.Navigation("Items");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Economat.InvoiceItem", b =>
            {
                b.Navigation("Installments");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.AccountBook", b =>
            {
                b.Navigation("Children");

                b.Navigation("Entries");

                b.Navigation("Invoices");

                b.Navigation("Subscriptions");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.Invoice", b =>
            {
                b.Navigation("Children");

                b.Navigation("Installments");

                b.Navigation("Lines");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Finance.Payments.PaymentPlan", b =>
            {
                b.Navigation("Invoices");

                b.Navigation("Subscriptions");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Geo.Zones.Zone", b =>
            {
                b.Navigation("Zones");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.Staff", b =>
            {
                b.Navigation("Approvals");

                b.Navigation("Assiduities");

                b.Navigation("Experiences");

                b.Navigation("Marks");

                b.Navigation("Paychecks");

                b.Navigation("Ratings");

                b.Navigation("Salaries");

                b.Navigation("Schedules");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Hr.Team", b =>
            {
                b.Navigation("Children");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Campaign", b =>
            {
                b.Navigation("BillingPlans");

                b.Navigation("Terms");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Campaigns.Section", b =>
            {
                b.Navigation("Campaigns");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Organizations.Organization", b =>
            {
                b.Navigation("Campaigns");

                b.Navigation("Children");

                b.Navigation("Deliveries");

                b.Navigation("Holidays");

                b.Navigation("Providers");

                b.Navigation("Staffs");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Platform.Jobs.BackgroundJob", b =>
            {
                b.Navigation("History");

                b.Navigation("MethodGenericArguments");

                b.Navigation("MethodParameters");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Platform.Jobs.JobAgent", b =>
            {
                b.Navigation("History");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.DataProtection.BackupPolicy", b =>
            {
                b.Navigation("Jobs");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.Account", b =>
            {
                b.Navigation("AccountBooks");

                b.Navigation("Assiduities");

                b.Navigation("Attributes");

                b.Navigation("Audits");

                b.Navigation("Chats");

                b.Navigation("Claims");

                b.Navigation("Comments");

                b.Navigation("Educations");

                b.Navigation("FeedBacks");

                b.Navigation("Files");

                b.Navigation("IdentityGroups");

                b.Navigation("Likes");

                b.Navigation("Logins");

                b.Navigation("Messages");

                b.Navigation("Posts");

                b.Navigation("Ratings");

                b.Navigation("Schools");

                b.Navigation("SeenMessages");

                b.Navigation("Staffs");

                b.Navigation("Students");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Security.Identity.IdentityGroup", b =>
            {
                b.Navigation("IdentityGroups");
            });

        modelBuilder.Entity("galneTra.Platform.Models.Social.Post", b =>
            {
                b.Navigation("Comments");

                b.Navigation("Likes");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.FileSystems.FileEntry", b =>
            {
                b.Navigation("Children");
            });

        modelBuilder.Entity("galneTra.Platform.Standard.Models.Geo.Polygon", b =>
            {
                b.Navigation("Coordinates");
            });
#pragma warning restore 612, 618
    }
}
