/*
 * Declares an application module that sets up the web API's services and endpoints once the
 * telemetry, platform and audit modules are in place. ConfigureServices registers MVC controllers
 * with JSON and validation settings drawn from the injected Settings, plus FluentValidation, Razor
 * Pages, host options, a custom response for invalid models, a singleton serializer options object
 * and a resilient HTTP client. Configure then maps controllers behind authorization and Razor
 * Pages with anonymous access. The constructor's settings and logger are captured by lambdas that
 * run later, when the options are first built.
 */
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text.Json;
using galneTra.Platform.Geo.Culture;
using galneTra.Security.Auditing;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.Telemetry;
using FluentValidation;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Swashbuckle.AspNetCore.Swagger;
using System.Reflection;
using galneTra.Platform.API.Core;
using galneTra.Platform.API.JsonPatchs;
using galneTra.Platform.Standard;
using Error = galneTra.Platform.Standard.Models.Error;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Platform.API.Modules;

[AppModule( DependsOn = [typeof(TelemetryModule), typeof(PlatformModule), typeof(AuditModule)] )]
public class ApiModule : AppModule
{
   /// <summary>
   /// Used only by the HTTP client's request-exception callback, so errors are logged under this
   /// module's category.
   /// </summary>
   private readonly ILogger<ApiModule> _logger;
  /// <summary>
  /// Supplies the JSON serializer options, the JSON Patch setup and the host shutdown timeout.
  /// </summary>
  private readonly Settings            _settings;

  
   public ApiModule( Settings         settings
				   , ILogger<ApiModule> logger ): base()
   {
	  _settings  = settings;
	  _logger    = logger;
	  
   }


   public override void ConfigureServices( IServiceCollection services)
   {
	  services
		 .AddControllers( options =>
		  {

			 // An empty request body binds as null instead of adding a model-state error.
			 options.AllowEmptyInputInBodyModelBinding      = true;
			 options.RespectBrowserAcceptHeader             = true;
			 // With browser Accept headers respected, a request whose Accept types no output
			 // formatter can produce gets 406 instead of the default formatter's output.
			 options.ReturnHttpNotAcceptable                = true;
			 // A formatter that must buffer an IAsyncEnumerable result throws once it reaches more
			 // than 8192 items.
			 options.MaxIAsyncEnumerableBufferLimit         = 8192;

			 // Model-state keys follow the JSON property names in lower snake_case, so an error on
			 // a FirstName property is reported under "first_name".
			 options.ModelMetadataDetailsProviders.Add( new SystemTextJsonValidationMetadataProvider( JsonNamingPolicy.SnakeCaseLower));
			 options.Filters.Add( new ProducesResponseTypeAttribute( statusCode: 400));                                              // Validation errors.
			 // A global filter, so every controller action needs an authenticated user unless it
			 // opts out with AllowAnonymous.
			 options.Filters.Add( new AuthorizeFilter( new AuthorizationPolicyBuilder()                                              //
														  .RequireAuthenticatedUser()                                                    //
														  .Build()));
			 _ = options.Filters.Add<HttpCacheResultFilter>();

			 options.Conventions.Add( new ControllersConventions());

			 options.AddJsonPatch( settings: _settings);

			})
		 .AddControllersAsServices()
		 .AddJsonOptions( json =>
		  {
			  json.AllowInputFormatterExceptionMessages = true;
			  // Reading or writing JSON nested deeper than 15 levels throws.
			  json.JsonSerializerOptions.MaxDepth = 15;
			  
			  
			  json.JsonSerializerOptions.PropertyNamingPolicy          = _settings.JsonSetting.PropertyNamingPolicy;
			  json.JsonSerializerOptions.ReferenceHandler              = _settings.JsonSetting.ReferenceHandler;
			  json.JsonSerializerOptions.UnknownTypeHandling           = _settings.JsonSetting.UnknownTypeHandling;
			  json.JsonSerializerOptions.AllowTrailingCommas           = _settings.JsonSetting.AllowTrailingCommas;
			  json.JsonSerializerOptions.DefaultIgnoreCondition        = _settings.JsonSetting.DefaultIgnoreCondition;
			  json.JsonSerializerOptions.WriteIndented                 = _settings.JsonSetting.WriteIndented;
			  json.JsonSerializerOptions.IgnoreReadOnlyFields          = _settings.JsonSetting.IgnoreReadOnlyFields;
			  json.JsonSerializerOptions.NumberHandling                = _settings.JsonSetting.NumberHandling;
			  json.JsonSerializerOptions.ReadCommentHandling           = _settings.JsonSetting.ReadCommentHandling;
			  json.JsonSerializerOptions.PropertyNameCaseInsensitive   = _settings.JsonSetting.PropertyNameCaseInsensitive;
			  json.JsonSerializerOptions.DefaultBufferSize             = _settings.JsonSetting.DefaultBufferSize;
			  json.JsonSerializerOptions.IgnoreReadOnlyProperties      = _settings.JsonSetting.IgnoreReadOnlyProperties;


			  // Converters are appended in settings order, and the first one that handles a type
			  // wins over built-in handling.
			  foreach( var converter in _settings.JsonSetting.Converters)  json.JsonSerializerOptions.Converters.Add( converter);
		   })
		 .AddFeatureProviders()
		 .AddNdjson()
		 .AddGlobalization<Lang>();

	  services
		 .AddFluentValidationAutoValidation()
		 .AddValidatorsFromAssembly( typeof(Settings).Assembly)
		 .AddRazorPages()
		 .Services
		 .Configure<HostOptions>(
									o =>
									{
									   o.ShutdownTimeout                      = _settings.ShutdownTimeout;
									   // An exception thrown by a background service is ignored
									   // instead of stopping the host.
									   o.BackgroundServiceExceptionBehavior   = BackgroundServiceExceptionBehavior.Ignore;
									}
								   )
		 .Configure<ApiBehaviorOptions>(
									   options => options.InvalidModelStateResponseFactory = context =>
									   {
										  // Only keys with at least one error are kept, and a null
										  // entry is skipped because the null comparison is false,
										  // giving for example { "email": ["Required"] }.
										  var errors = context.ModelState.Where( e => e.Value?.Errors.Count > 0)
															  .ToDictionary( e => e.Key, e => e.Value!.Errors.Select( v => v.ErrorMessage).ToArray());
									   
										  // Pauses each invalid request while a debugger is
										  // attached and has no effect otherwise.
										  if( Debugger.IsAttached)
											 Debugger.Break();
									   
										  var result = new BadRequestObjectResult( new Error
																				   {
																					  Title    = Lang.Validation_errors_occurred,
																					  Status   = HttpStatusCode.BadRequest,
																					  Instance = context.HttpContext.Request.Path,
																					  Errors   = errors
																				   });
									   
										  // Marks the body as a problem-details document.
										  result.ContentTypes.Add( "application/problem+json");
									   
										  return result;
									   })

		 .AddSingleton<JsonSerializerOptions>( _settings.JsonSetting)
		 .AddResilientHttpClient( setting =>
								  {
									 // Logs the exception with its own message as the log text.
									 setting.OnHttpRequestException = e => _logger.LogError( e, e.Message);
								  })
		 ;
   }


   public override void Configure( IApplicationBuilder app, IEndpointRouteBuilder endpoints)
   {
	  _ = app.UseGlobalization();
	  // Every mapped controller endpoint also carries authorization metadata.
	  _ = endpoints.MapControllers()
				   .RequireAuthorization();

	  // Razor Pages are reachable without signing in.
	  _ = endpoints.MapRazorPages()
				   .AllowAnonymous();
   }
}
