/*
 * Registers and wires the web layer for a module: MVC controllers with a global authenticated-user
 * requirement, JSON options copied from Settings, FluentValidation validators from the Settings
 * assembly, Razor pages, host shutdown options and a resilient HTTP client whose request failures
 * go to the logger. ConfigureServices sets up everything Configure later relies on. Configure
 * turns on globalisation and maps controllers, which require authorisation, and pages, which allow
 * anonymous users. The Settings passed to the constructor is the single source for JSON, patch and
 * shutdown values, and its JsonSetting is also registered as a singleton.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using galneTra.Platform.API.Core;
using galneTra.Platform.API.JsonPatchs;
using galneTra.Platform.Geo.Culture;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Modulus;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Telemetry;
using FluentValidation;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.API.Modules;

public abstract class ApiModuleBase<TLang>(
	Settings settings,
	ILogger<ApiModuleBase<TLang>> logger
) : AppModule
{
	private readonly ILogger<ApiModuleBase<TLang>> _logger = logger;
	private readonly Settings _settings = settings;

	public override void ConfigureServices(IServiceCollection services)
	{
		services
			.AddControllers(options =>
			{
				// A request with no body binds the parameter to its default instead of adding a
				// model-state error.
				options.AllowEmptyInputInBodyModelBinding = true;
				options.RespectBrowserAcceptHeader = true;
				// Because browser Accept headers are honoured, a request whose Accept matches no
				// output formatter gets 406 rather than a fallback to JSON.
				options.ReturnHttpNotAcceptable = true;
				// Buffering an IAsyncEnumerable result of more than 100 items fails instead of
				// growing without bound.
				options.MaxIAsyncEnumerableBufferLimit = 100;

				// Validation error keys use the serializer's JSON property names rather than the
				// C# member names.
				options.ModelMetadataDetailsProviders.Add(new SystemTextJsonValidationMetadataProvider());

				options.Filters.Add(new ProducesResponseTypeAttribute(400));
				// Every action needs an authenticated user unless its endpoint allows anonymous
				// access.
				options.Filters.Add(new AuthorizeFilter(
					new AuthorizationPolicyBuilder([]).RequireAuthenticatedUser().Build()
				));
				options.Conventions.Add(new ControllersConventions());

				options.AddJsonPatch(_settings);
			})
			.AddJsonOptions(json =>
			{
				json.AllowInputFormatterExceptionMessages = true;
				// Payloads nested deeper than 10 levels fail to deserialise.
				json.JsonSerializerOptions.MaxDepth = 10;
				json.JsonSerializerOptions.PropertyNamingPolicy = _settings.JsonSetting.PropertyNamingPolicy;
				json.JsonSerializerOptions.ReferenceHandler = _settings.JsonSetting.ReferenceHandler;
				json.JsonSerializerOptions.UnknownTypeHandling = _settings.JsonSetting.UnknownTypeHandling;
				json.JsonSerializerOptions.AllowTrailingCommas = _settings.JsonSetting.AllowTrailingCommas;
				json.JsonSerializerOptions.DefaultIgnoreCondition = _settings.JsonSetting.DefaultIgnoreCondition;
				json.JsonSerializerOptions.WriteIndented = _settings.JsonSetting.WriteIndented;
				json.JsonSerializerOptions.IgnoreReadOnlyFields = _settings.JsonSetting.IgnoreReadOnlyFields;
				json.JsonSerializerOptions.NumberHandling = _settings.JsonSetting.NumberHandling;
				json.JsonSerializerOptions.ReadCommentHandling = _settings.JsonSetting.ReadCommentHandling;
				json.JsonSerializerOptions.PropertyNameCaseInsensitive = _settings.JsonSetting.PropertyNameCaseInsensitive;
				json.JsonSerializerOptions.DefaultBufferSize = _settings.JsonSetting.DefaultBufferSize;
				json.JsonSerializerOptions.IgnoreReadOnlyProperties = _settings.JsonSetting.IgnoreReadOnlyProperties;

				// Converters are appended in the order the settings list them, and
				// System.Text.Json uses the first one that can handle a type.
				foreach (var converter in _settings.JsonSetting.Converters)
				{
					json.JsonSerializerOptions.Converters.Add(converter);
				}
			})
			.AddFeatureProviders()
			.AddNdjson()
			.AddGlobalization<TLang>();

		services
			.AddFluentValidationAutoValidation()
			.AddValidatorsFromAssembly(
				typeof(Settings).Assembly
			);

		services.AddRazorPages();

		services.Configure<HostOptions>(o =>
		{
			o.ShutdownTimeout = _settings.ShutdownTimeout;
			// An exception escaping a background service is ignored, so the host keeps running
			// instead of stopping.
			o.BackgroundServiceExceptionBehavior = BackgroundServiceExceptionBehavior.Ignore;
		});

		services
			.AddSingleton(_settings.JsonSetting)
			.AddResilientHttpClient(setting =>
			{
				setting.OnHttpRequestException = e =>
				{
					_logger.Error(e);
				};
			});
	}

	public override void Configure(IApplicationBuilder app, IEndpointRouteBuilder endpoints)
	{
		app.UseGlobalization();

		endpoints.MapControllers()
			.RequireAuthorization();
		// Pages are opened to anonymous users so the global authenticated-user filter does not
		// block them, while controllers keep the requirement at endpoint level as well.
		endpoints.MapRazorPages()
			.AllowAnonymous();
	}
}
