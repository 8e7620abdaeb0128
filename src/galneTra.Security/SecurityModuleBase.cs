/*
 * Registers the web security stack for a module whose database context TDb also holds the identity
 * tables. ConfigureServices sets up CORS, file-based data protection keys and a default policy
 * that requires an authenticated user. It adds JWT bearer authentication as the default scheme
 * with HTTP Basic as a second scheme, the account and authorization services, and ASP.NET Core
 * Identity stored through TDb. Several settings switch on Settings.IsDev. Configure then adds the
 * matching middleware, which relies on the schemes and policies registered here.
 */
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using galneTra.Platform.Annotation;
using galneTra.Platform.Modulus;
using galneTra.Platform.Models.Security.Authentication;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Telemetry;
using galneTra.Security.Authorization;
using galneTra.Security.DataProtection;
using galneTra.Security.Identity;
using galneTra.Security.Standard;
using idunno.Authentication.Basic;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.DataEncryption;
using Microsoft.AspNetCore.DataProtection.EntityFrameworkCore;
using galneTra.Platform.Geo.Standard;
using Microsoft.AspNetCore.DataProtection.KeyManagement;
using Microsoft.AspNetCore.DataProtection.XmlEncryption;

namespace galneTra.Security;

public abstract class SecurityModuleBase<TDb> : AppModule where TDb : DbContext, IDataProtectionKeyContext {
	/// <summary>
	/// Used only by the Basic scheme's failure handler.
	/// </summary>
	private readonly ILogger _logger;

	protected SecurityModuleBase(ILogger logger) {
		_logger = logger;
	}

	public void ConfigureServices(IServiceCollection services, Settings settings, ConnectionStringsSetting connectionStringsSetting, EmailingSetting emailingSetting, AuthSetting authSetting) {
		// The default policy accepts any origin, method and header, and it takes effect through
		// UseCors in Configure.
		services.AddCors(e => e.AddDefaultPolicy(v => v.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader()));
		services.AddDataProtection()
			.PersistKeysToFileSystem(new (connectionStringsSetting.DataProtectionDir().FullName))
			.AddKeyManagementOptions(options => {
				// In dev, keys are stored without XML encryption, are generated automatically and
				// are given a lifetime of 10365 days for new keys; outside dev, the library
				// defaults apply.
				if(Settings.IsDev) {
					options.XmlEncryptor = new NullXmlEncryptor();
					options.AutoGenerateKeys = true;
					options.NewKeyLifetime = TimeSpan.FromDays(10365);
				}
			});
		services.AddAuthorization(options => {
			// Any endpoint marked [Authorize] without a named policy requires an authenticated
			// user, whatever scheme produced it.
			options.DefaultPolicy = new AuthorizationPolicyBuilder()
				.RequireAuthenticatedUser()
				.Build();
		});
		services.AddAuthentication(e => {
				// "Bearer" is the name AddJwtBearer registers by default, so JWT handles
				// authentication and challenges unless an endpoint asks for the Basic scheme by
				// name.
				e.DefaultAuthenticateScheme = "Bearer";
				e.DefaultChallengeScheme = "Bearer";
				e.DefaultSignInScheme = "Bearer";
			})
			.AddJwtBearer(jwt => {
				// Dev relaxes the HTTPS metadata requirement, returns error details in the
				// challenge response and keeps the raw token in the authentication properties.
				jwt.RequireHttpsMetadata = !Settings.IsDev;
				jwt.IncludeErrorDetails = Settings.IsDev;
				jwt.SaveToken = Settings.IsDev;
				// Signature and expiry are checked against a symmetric key built from the ASCII
				// bytes of the configured secret, and a token without an expiry is rejected;
				// issuer and audience are filled in but not checked, because both Validate flags
				// are false.
				jwt.TokenValidationParameters = new() {
					ValidIssuer = authSetting.Jwt.Issuer,
					ValidAudience = authSetting.Jwt.Issuer,
					IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(authSetting.Jwt.Secret)),
					ValidateAudience = false,
					ValidateIssuer = false,
					ValidateIssuerSigningKey = true,
					RequireExpirationTime = true,
					ValidateLifetime = true
				};
				jwt.Events = new JwtBearerEvents {
					OnMessageReceived = context => {
						// A token from the Authorization header wins; otherwise the query
						// parameter "a" is used, and the cookie "a" is used only when that
						// parameter is absent, so ?a=X with cookie a=Y authenticates with X.
						if(context.Token == null) {
							if(context.Request.Query.TryGetValue("a", out var aq))
								context.Token = aq.FirstOrDefault();
							else if(context.Request.Cookies.TryGetValue("a", out var ca))
								context.Token = ca;
						}

						return Task.CompletedTask;
					},
					OnAuthenticationFailed = _ => Task.CompletedTask
				};
			})
			.AddBasic(options => {
				// The realm sent in the Basic challenge is the business product name.
				options.Realm = settings.Business.Product;
				options.AllowInsecureProtocol = Settings.IsDev;
				options.Events = new() {
					OnValidateCredentials = context => {
						// In dev, any username and password are accepted; otherwise both must
						// exactly equal an entry in SwaggerUsers, and a null list or a null entry
						// never matches, so without Success the credentials are rejected.
						if(Settings.IsDev || authSetting.SwaggerUsers?.Any(e => e?.Username?.Equals(context.Username) == true && e.Password?.Equals(context.Password) == true) == true) {
							// The username becomes both the NameIdentifier and Name claims, and
							// the identity's authentication type is the Basic scheme's name.
							context.Principal = new(new ClaimsIdentity([
								new(ClaimTypes.NameIdentifier, context.Username, ClaimValueTypes.String, context.Options.ClaimsIssuer),
								new(ClaimTypes.Name, context.Username, ClaimValueTypes.String, context.Options.ClaimsIssuer),
							], context.Scheme.Name));
							context.Success();
						}

						return Task.CompletedTask;
					},
					OnAuthenticationFailed = context => {
						_logger.Warn(context.Exception);
						return Task.CompletedTask;
					}
				};
			});

		
		// AuthzService is registered once per scope, and IAuthzService resolves to that same
		// instance, so both share one object within a request.
		services
			.AddScoped<IAccount, AccountContext>()
			.AddScoped<IAccountService, AccountService>()
			.AddScoped<AuthzService>()
			.AddScoped<IAuthzService>(e => e.GetRequiredService<AuthzService>())
			.AddScoped<IEncryptionProvider, DbEncryptionProvider>()
			.AddScoped<IAuthorizationHandler, AuthorizationHandler>()
			.AddTransient<IAuthorizationPolicyProvider, AuthorizationPolicyProvider>()
			.AddSingleton<Cryptography>();

		services.AddIdentityCore<Account>(o => {
				// After 10 failed attempts an account is locked for one hour, and this applies to
				// newly created accounts as well.
				o.Lockout = new () {
					AllowedForNewUsers = true,
					DefaultLockoutTimeSpan = TimeSpan.FromHours(1),
					MaxFailedAccessAttempts = 10
				};
				o.User.RequireUniqueEmail = true;
				// A confirmed email is required only when emailing is configured outside dev;
				// otherwise unconfirmed accounts can sign in.
				o.SignIn.RequireConfirmedEmail = emailingSetting.IsConfigured && !Settings.IsDev;
				// With these flags off, the only password rule left is a minimum length of 4
				// characters.
				o.Password.RequireDigit = false;
				o.Password.RequireLowercase = false;
				o.Password.RequireUppercase = false;
				o.Password.RequireNonAlphanumeric = false;
				o.Password.RequiredLength = 4;
				o.Stores.ProtectPersonalData = false;
			})
			.AddSignInManager()
			.AddDefaultTokenProviders()
			.AddRoles<Microsoft.AspNetCore.Identity.IdentityRole<long>>()
			.AddEntityFrameworkStores<TDb>();
		
		services.AddHttpContextAccessor();
	}

	public override void Configure(IApplicationBuilder app) {
		// Authentication runs before authorization so the user is established before policies are
		// evaluated, and CORS runs first so its headers are applied before either can reject the
		// request.
		app.UseCors()
			.UseAuthentication()
			.UseAuthorization();
	}
}
