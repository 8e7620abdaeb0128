/*
 * Registers the communication feature as an application module: it declares public permission
 * scopes for its models through the base constructor's builder, then ConfigureServices adds the
 * save interceptor, the operation hub, AutoMapper, and the SMS and email services with their
 * vendor implementations to dependency injection.
 */
using AutoMapper;
using galneTra.Communication.Mailer;
using galneTra.Communication.Mailer.Vendors;
using galneTra.Communication.SMS;
using galneTra.Communication.SMS.Vendors.Africa;
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.Defs;
using galneTra.Communication.Standard.ViewModels;
using galneTra.Data;
using galneTra.Data.Templates;
using galneTra.Platform.API.Modules;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Communication.Socials;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Communication
{
    [AppModule(DependsOn = [typeof(DataModule), typeof(ApiModule)])]
    [Display(Name = "Communication", ResourceType = typeof(Lang))]
    public class CommunicationModule : AppModule<CommunicationModule>
    {
        /// <summary>
        /// The lambda is handed to the base constructor rather than run here; it receives the
        /// builder that records permission scopes.
        /// </summary>
        public CommunicationModule() : base(builder =>
        {
            // Both FeedBack and EmailServiceProvider get PermissionScope.Public.
            builder
                .Add<FeedBack>(PermissionScope.Public)
                .Add<EmailServiceProvider>(PermissionScope.Public);
        })
        {

        }

        public override void ConfigureServices(IServiceCollection services)
        {
            // OperationHub is a singleton, so one instance is shared across every scope, while
            // each OperationInterceptor resolution creates a new one.
            services.AddTransient<SaveChangesInterceptor, OperationInterceptor>()
                    .AddSingleton<OperationHub>();

            // NewsletterModel's profiles are built into the same library as the academics models, which
            // AcademicsModule scans (a second scan would register every map twice); the shared primitive
            // maps (Id, money) of Platform.Standard are scanned here.
            services.AddAutoMapper( _ => { }, [typeof(galneTra.Platform.Standard.Models.PrimitivesMap).Assembly])
                    .AddTransient<SmsService>()
                    .AddTransient<ISmsVendor, MtnSmsVendor>()
                    .AddTransient<ISmsVendor, KingSmsProVendor>()
                    .AddTransient<ISmsVendor, TwilioSmsVendor>()
                    .AddTransient<ISmsVendor, InfobipSmsVendor>();

            // IEmailService is forwarded through a factory to the transient EmailService, so each
            // IEmailService resolution yields a fresh EmailService; with three IMailVendor
            // registrations, resolving IEnumerable<IMailVendor> returns all three in this order,
            // and resolving a single one returns AzureCommunicationVendor.
            services.AddTransient<EmailService>()
                    .AddTransient<IEmailService>(e => e.GetRequiredService<EmailService>())
                    .AddTransient<IMailVendor, SendGridVendor>()
                    .AddTransient<IMailVendor, InfobipVendor>()
                    .AddTransient<IMailVendor, AzureCommunicationVendor>()
                    .AddTransient<TemplatesService>()
                    .AddTransient<RazorViewToStringRenderer>();
        }
    }
}
