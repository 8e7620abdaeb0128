/*
 * Registers the app's security stack: CORS, data protection keys, JWT bearer authentication with a
 * default policy that needs an authenticated user, the authorization and account services, and
 * ASP.NET Core Identity over TDb with localized errors. AddSecurity runs at service registration
 * with settings already bound, and UseSecurity adds the matching middleware. TDb is the Identity
 * store and also the data protection key store when no other key store is enabled.
 */
using Azure.Identity;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Security.Authorization;
using galneTra.Security.Authorization.Authz;
using galneTra.Security.Authorization.Memberships;
using galneTra.Security.DataProtection;
using galneTra.Security.Identity;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.DataProtection.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using SoftFluent.EntityFrameworkCore.DataEncryption;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace galneTra.Security
{
    public static class Extensions
    {
        public static IServiceCollection AddSecurity<TDb>(this IServiceCollection services, DataProtectionSetting dataProtectionSetting, EmailingSetting emailingSetting, ConnectionStringsSetting connectionStringsSetting, AuthSetting authSetting)
            where TDb : DbContext, IDataProtectionKeyContext
        {
            // Any origin, method and header is accepted, while credentials are disallowed for
            // cross-origin calls.
            services.AddCors(e => e.AddDefaultPolicy(v => v
                .AllowAnyMethod().AllowAnyHeader()
                .SetIsOriginAllowed(_ => true)
                .DisallowCredentials()));

            var protection = services.AddDataProtection().AddKeyManagementOptions((options) =>
            {
                // In development the key XML is stored unencrypted; NewKeyLifetime keeps the
                // library default when the setting is null.
                if (SettingBase.IsDev) options.XmlEncryptor = new Microsoft.AspNetCore.DataProtection.XmlEncryption.NullXmlEncryptor();
                options.NewKeyLifetime = dataProtectionSetting.NewKeyLifetime ?? options.NewKeyLifetime;
            });
            if (dataProtectionSetting.KeyVault.IsEnabled)
            {
                // If any of tenant, key or secret is empty, the key vault is reached with
                // DefaultAzureCredential; otherwise a client secret credential is built from the
                // three.
                if (dataProtectionSetting.KeyVault.TenantId.IsEmpty() || dataProtectionSetting.KeyVault.Key.IsEmpty() || dataProtectionSetting.KeyVault.Secret.IsEmpty()) protection.ProtectKeysWithAzureKeyVault(dataProtectionSetting.KeyVault.KeyIdentifier, new DefaultAzureCredential());
                else protection.ProtectKeysWithAzureKeyVault(dataProtectionSetting.KeyVault.KeyIdentifier, new ClientSecretCredential(dataProtectionSetting.KeyVault.TenantId, dataProtectionSetting.KeyVault.Key, dataProtectionSetting.KeyVault.Secret));
            }
            // Key storage is chosen in order: blob storage, then a local directory, else the TDb
            // table, which is why TDb must implement IDataProtectionKeyContext.
            if (dataProtectionSetting.Azure.IsEnabled) protection.PersistKeysToAzureBlobStorage(dataProtectionSetting.Azure.ConnectionString, dataProtectionSetting.Azure.ContainerName, dataProtectionSetting.Azure.BlobName);
            else if (dataProtectionSetting.Local.IsEnabled) protection.PersistKeysToFileSystem(dataProtectionSetting.Local.CreateDirectory(connectionStringsSetting));
            else protection.PersistKeysToDbContext<TDb>();

            // Actions without their own attribute need an authenticated user, which is why Login
            // and the other open actions carry AllowAnonymous. JWT bearer is the default scheme
            // for authenticating, challenging and sign-in.
            services.AddAuthorization(options => options.DefaultPolicy = new AuthorizationPolicyBuilder().RequireAuthenticatedUser().Build())
                .AddAuthentication(e =>
                {
                    e.DefaultAuthenticateScheme = JwtBearerDefaults.AuthenticationScheme;
                    e.DefaultChallengeScheme = JwtBearerDefaults.AuthenticationScheme;
                    e.DefaultSignInScheme = JwtBearerDefaults.AuthenticationScheme;
                })
                .AddJwtBearer(jwt =>
                {
                    // Development relaxes HTTPS metadata and turns on error details and token
                    // saving.
                    jwt.RequireHttpsMetadata = !SettingBase.IsDev;
                    jwt.IncludeErrorDetails = SettingBase.IsDev;
                    jwt.SaveToken = SettingBase.IsDev;
                    // Only signature and lifetime are enforced: issuer and audience are set but
                    // not validated, and every token must carry an expiry. The signing key is the
                    // ASCII bytes of the configured secret.
                    jwt.TokenValidationParameters = new TokenValidationParameters
                    {
                        ValidIssuer = authSetting.Jwt.Issuer,
                        ValidAudience = authSetting.Jwt.Issuer,
                        IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(authSetting.Jwt.Secret)),
                        ValidateAudience = false,
                        ValidateIssuer = false,
                        ValidateIssuerSigningKey = true,
                        RequireExpirationTime = true,
                        ValidateLifetime = true
                    };
                    jwt.Events = new JwtBearerEvents
                    {
                        OnMessageReceived = context =>
                        {
                            if (context.Token == null)
                            {
                                // When no bearer header supplied a token, the query parameter "a"
                                // is tried first and then the cookie "a".
                                if (context.Request.Query.TryGetValue("a", out var queryToken)) context.Token = queryToken.FirstOrDefault();
                                else if (context.Request.Cookies.TryGetValue("a", out var cookieToken)) context.Token = cookieToken;
                            }
                            return Task.CompletedTask;
                        },
                        OnAuthenticationFailed = _ => Task.CompletedTask
                    };
                });

            services.AddScoped<IEncryptionProvider, DbEncryptionProvider>();

            services.AddSingleton<galneTra.Security.Standard.Cryptography>()
                .AddScoped<Platform.Standard.Models.Security.Definition.IApprovalService, ApprovalService>()
                .AddScoped<OperationService>()
                .AddScoped<IAuthzService, AuthzService>()
                .AddScoped<AuthzService>()
                .AddScoped<IMembershipService, MembershipService>()
                .AddScoped<IAccountService, AccountService>()
                .AddScoped<IAccount, AccountContext>()
                .AddScoped<IAuthorizationHandler, AuthorizationHandler>()
                .AddTransient<IAuthorizationPolicyProvider, AuthorizationPolicyProvider>();
            // Ten failed attempts lock an account for one hour, new accounts included; this is the
            // IsLockedOut case Login reports with the remaining time.
            services.AddIdentityCore<Account>(o =>
            {
                o.Lockout = new LockoutOptions
                {
                    AllowedForNewUsers = true,
                    DefaultLockoutTimeSpan = TimeSpan.FromHours(1),
                    MaxFailedAccessAttempts = 10
                };
                o.User.RequireUniqueEmail = true;
                // A confirmed email is required only when emailing is enabled outside development,
                // while Login's unconfirmed-email branch checks emailing alone.
                o.SignIn.RequireConfirmedEmail = emailingSetting.IsEnabled && !Platform.Standard.Models.Settings.SettingBase.IsDev;
                o.Password.RequireDigit = false;
                o.Password.RequireLowercase = false;
                o.Password.RequireUppercase = false;
                o.Password.RequireNonAlphanumeric = false;
                // Passwords need only four characters of any kind, and that length reaches users
                // through PasswordTooShort.
                o.Password.RequiredLength = 4;
                o.Stores.ProtectPersonalData = false;
            })
                .AddSignInManager()
                .AddDefaultTokenProviders()
                .AddRoles<IdentityRole<long>>()
                .AddEntityFrameworkStores<TDb>()
                .AddErrorDescriber<LocalizedIdentityErrorDescriber>();
            // The store has a context of its own (contexts are transient), so its queries track nothing: an account
            // loaded through a repository is then attached by UpdateAsync without clashing with the copy that the
            // user validators look up by name and e-mail.
            services.AddScoped<IUserStore<Account>>(provider =>
            {
                var db = provider.GetRequiredService<TDb>();
                db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
                // The container's error describer, the localized one registered above, is handed
                // to the store so store errors come back localized too.
                return new Microsoft.AspNetCore.Identity.EntityFrameworkCore.UserStore<Account, IdentityRole<long>, TDb, long>(db, provider.GetService<IdentityErrorDescriber>());
            });

            services.AddHttpContextAccessor();
            return services;
        }

        /// <summary>
        /// Order matters: CORS answers preflights before authentication runs, and authorization
        /// needs the user that authentication sets.
        /// </summary>
        public static IApplicationBuilder UseSecurity(this IApplicationBuilder app)
            => app.UseCors()
            .UseAuthentication()
            .UseAuthorization();
    }
}
