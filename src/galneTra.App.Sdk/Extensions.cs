/*
 * Registers the SDK's typed API clients and its real-time pieces in a dependency-injection
 * container; both methods return the same collection, so they can be chained. AddSdk only
 * registers types, and resolving clients such as FileClient or ActivityClient also needs
 * ResilientHttpClient and JsonSerializerOptions in the container, since their constructors take
 * both. AddRealtime adds a notification client, an operation hub and a delegate that builds
 * SignalR hub connections. That delegate reads the hub address and access token through the
 * caller's functions on each call, not once at registration.
 */
using galneTra.Academics.ViewModels;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Portal;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Security;
using galneTra.App.Sdk.Shared;
using galneTra.App.Sdk.Studies;
using galneTra.Communication.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using JsonSerializerOptions = System.Text.Json.JsonSerializerOptions;
using ServiceCollection = Microsoft.Extensions.DependencyInjection.IServiceCollection;


namespace galneTra.App.Sdk;

using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Protocol;

public static partial class Extensions
{
    /// <summary>
    /// AccountClient and PermissionClient are transient, so each resolution gets a new instance;
    /// every other client here is a singleton, built once and shared for the container's lifetime.
    /// </summary>
    public static ServiceCollection AddSdk(this ServiceCollection services)
        => services
            .AddTransient<AccountClient>()
            .AddTransient<PermissionClient>()
            .AddSingleton<TeamClient>()
            .AddSingleton<AuditClient>()
            .AddSingleton<BackupPolicyClient>()
            .AddSingleton<GroupPaymentPlanClient>()
            .AddSingleton<ExportClient>()
            .AddSingleton<ReportingClient>()
            .AddSingleton<InvoiceClient>()
            .AddSingleton<SchoolClient>()
            .AddSingleton<RuleSettingClient>()
            .AddSingleton<OrganizationClient>()
            .AddSingleton<DataClient>()
            .AddSingleton<DateSpanClient>()
            .AddSingleton<StaffClient>()
            .AddSingleton<StatisticClient>()
            .AddSingleton<EducationSystemClient>()
            .AddSingleton<GradingSystemClient>()
            .AddSingleton<GradeScaleClient>()
            .AddSingleton<PaymentClient>()
            .AddSingleton<AccountBookClient>()
            .AddSingleton<PaymentTransferClient>()
            .AddSingleton<PaycheckClient>()
            .AddSingleton<JobPositionClient>()
            .AddSingleton<SalaryClient>()
            .AddSingleton<FileClient>()
            .AddSingleton<LicenseClient>()
            .AddSingleton<OperationClient>()
            .AddSingleton<DeliveryBatchClient>()
            .AddSingleton<SettingClient>()
            .AddSingleton<ChatClient>()
            .AddSingleton<FeedBackClient>()
            .AddSingleton<MessageClient>()
            .AddSingleton<ProviderClient>()
            .AddSingleton<ActivityClient>()
            .AddSingleton<CampaignClient>()
            .AddSingleton<ClassClient>()
            .AddSingleton<CourseClient>()
            .AddSingleton<LessonClient>()
            .AddSingleton<RoomClient>()
            .AddSingleton<SectionClient>()
            .AddSingleton<DisciplineClient>()
            .AddSingleton<TermClient>()
            .AddSingleton<AdmissionClient>()
            .AddSingleton<EntranceRuleClient>()
            .AddSingleton<SubmissionClient>()
            .AddSingleton<EnrollmentClient>()
            .AddSingleton<GroupClient>()
            .AddSingleton<TrackClient>()
            .AddSingleton<AssiduityClient>()
            .AddSingleton<ScheduleClient>()
            .AddSingleton<FinanceClient>()
            .AddSingleton<MarkClient>()
            .AddSingleton<StudentClient>()
            .AddSingleton<LegalProfileClient>()
            .AddSingleton<EmailClient>();

    /// <summary>
    /// NotificationClient is transient and OperationHub a singleton. Consumers take the registered
    /// Func&lt;HubConnection&gt; and call it whenever they need a connection, so a token that
    /// changes after startup is picked up on the next call.
    /// </summary>
    public static ServiceCollection AddRealtime(this ServiceCollection services, Func<Uri> hubUriAction, Func<string> accessTokenProvider)
        => services
            .AddTransient<NotificationClient>()
            .AddSingleton<OperationHub>()
            .AddSingleton<Func<HubConnection>>(provider =>
            {
                // Each call checks the current token and returns null while it is empty;
                // otherwise it builds a new, unstarted connection, and starting it and
                // disposing it is left to the caller.
                return new Func<HubConnection>(() =>
                {
                    string accessToken = accessTokenProvider();
                    if(accessToken.IsEmpty())
                        return null;

                    // The payload serializer uses the JsonSerializerOptions registered in the
                    // container, the same type the HTTP clients take. A dropped connection
                    // reconnects on SignalR's default retry schedule.
                    return new HubConnectionBuilder()
                                .WithUrl(hubUriAction(), options =>
                                {
                                    // The header comes from a second call to the token provider,
                                    // not from the value checked above.
                                    options.Headers.Add("Authorization", $"Bearer {accessTokenProvider()}");
                                    // The process-wide default UI culture wins when one is set.
                                    // Otherwise the current thread's UI culture is used; for
                                    // example, with no default and a thread culture of fr-FR, the
                                    // header is "fr-FR".
                                    options.Headers.Add("Accept-Language", CultureInfo.DefaultThreadCurrentUICulture?.Name ?? CultureInfo.CurrentUICulture.Name);
                                    // The local zone id is converted from a Windows id to an IANA
                                    // id using the current region's two-letter code; for example,
                                    // "W. Europe Standard Time" with region DE becomes
                                    // "Europe/Berlin". When no conversion is found, the local id
                                    // is sent unchanged.
                                    options.Headers.Add("timezone", TimeZoneInfo.TryConvertWindowsIdToIanaId(TimeZoneInfo.Local.Id, RegionInfo.CurrentRegion.TwoLetterISORegionName, out string timeZone) ? timeZone : TimeZoneInfo.Local.Id);
                                })
                            .AddJsonProtocol(options => options.PayloadSerializerOptions = provider.GetService<JsonSerializerOptions>()).WithAutomaticReconnect().Build();
                });
            });
}
