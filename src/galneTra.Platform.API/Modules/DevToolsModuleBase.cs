/*
 * In development only, adds interactive API documentation, request timing, request logging and
 * directory browsing of wwwroot. Outside development, both ConfigureServices and Configure return
 * at once and register nothing. ConfigureServices builds the OpenAPI document from the business
 * and sales settings, with a bearer header security scheme, operation filters, custom type
 * mappings and schema ids from FriendlySchemaName. Configure then serves the document and its UI
 * under the api prefix and puts Basic-scheme authorisation on the document path.
 */
using System.Reflection;
using galneTra.Platform.API.JsonPatchs;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Modulus;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Telemetry;
using galneTra.Security.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Routing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.OpenApi.Models;
using Metalface.AspNetCore.ServerTiming;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using swag = Microsoft.AspNetCore.JsonPatch.Operations.Operation;

namespace galneTra.Platform.API.Modules;

public abstract class DevToolsModuleBase<TDb>(
	BusinessSetting businessSetting,
	SalesSetting salesSetting
) : AppModule
	where TDb : DbContext
{
	private readonly BusinessSetting _businessSetting = businessSetting;
	private readonly SalesSetting _salesSetting = salesSetting;

	public override void ConfigureServices(IServiceCollection services)
	{
		// Building a provider here needs Settings to be registered already by an earlier module;
		// otherwise GetRequiredService throws.
		using var serviceProvider = services.BuildServiceProvider();
		var settings = serviceProvider.GetRequiredService<Settings>();

		if (!SettingBase.IsDev)
			return;

		services.AddSwaggerGen(e =>
		{
			e.SwaggerDoc("v1", new OpenApiInfo
			{
				Title = _businessSetting.Product + " API",
				Version = "v1",
				Description = _businessSetting.Product + " API",
				TermsOfService = _businessSetting.TermsOfService,
				Contact = new OpenApiContact
				{
					Name = _businessSetting.Company,
					Email = _salesSetting.SupportEmail,
					Url = _businessSetting.AppPage
				}
			});

			e.AddSecurityDefinition("Bearer", new OpenApiSecurityScheme
			{
				Description = @"JWT Authorization header using the Bearer scheme. 



 Enter 'Bearer' [space] and then your token in the text input below.



Example: ""Bearer  abc""",
				Name = "Authorization",
				In = ParameterLocation.Header,
				Type = SecuritySchemeType.ApiKey,
				Scheme = "Bearer"
			});

			// The requirement points at the scheme by the id Bearer, which must match the name
			// given to AddSecurityDefinition above.
			e.AddSecurityRequirement(new OpenApiSecurityRequirement
			{
				{
					new OpenApiSecurityScheme
					{
						Reference = new OpenApiReference
						{
							Type = ReferenceType.SecurityScheme,
							Id = "Bearer"
						},
						Scheme = "oauth2",
						Name = "Bearer",
						In = ParameterLocation.Header
					},
					new List<string>()
				}
			});

			e.OperationFilter<SecurityRequirementsOperationFilter>();

			e.IgnoreObsoleteActions();
			e.IgnoreObsoleteProperties();
			e.UseOneOfForPolymorphism();

			// When two actions share a route and method, the first one found is documented and the
			// rest are dropped.
			e.ResolveConflictingActions(o => o.First());
			// Schema ids come from FriendlySchemaName, so generic types sharing a name get
			// distinct, readable ids.
			e.CustomSchemaIds(type => FriendlySchemaName(type));

			e.OperationFilter<JsonPatchOperationFilter>();
			e.OperationFilter<ErrorOperationFilter>();

			e.SchemaGeneratorOptions.UseOneOfForPolymorphism = false;

			// TimeSpan is shown as a plain string such as 00:00:00 rather than as an object of its
			// parts.
			e.MapType(typeof(TimeSpan), () =>
				new OpenApiSchema
				{
					Type = "string",
					Example = new Microsoft.OpenApi.Any.OpenApiString("00:00:00")
				}
			);

			e.MapType(typeof(Id), () =>
				new OpenApiSchema
				{
					Type = "string",
					Format = "string",
					Example = new Microsoft.OpenApi.Any.OpenApiString("0")
				}
			);

			// The comments file is looked up by the entry assembly's name beside the binaries; a
			// missing file is skipped rather than causing a failure.
			var xmlDoc = Path.Combine(
				AppContext.BaseDirectory,
				Assembly.GetEntryAssembly()?.GetName().Name + ".xml"
			);

			if (File.Exists(xmlDoc))
				e.IncludeXmlComments(xmlDoc, false);
		});

		services
			.AddServerTiming()
			.AddDirectoryBrowser();
	}

	public void Configure(
		IApplicationBuilder app,
		IEndpointRouteBuilder endpoints,
		Settings settings,
		BusinessSetting businessSetting
	)
	{
		if (!SettingBase.IsDev)
			return;

		// Timing and logging are added before the documentation middleware, so they also wrap
		// documentation requests.
		app
			.UseServerTiming()
			.UseRequestLogger();

		app.UseSwagger();
		app.UseSwaggerUI(e =>
		{
			e.SwaggerEndpoint("/swagger/v1/swagger.json", businessSetting.Product + " API");
			e.DocumentTitle = businessSetting.Product;
			e.RoutePrefix = "api";
			e.ShowExtensions();
			e.EnableDeepLinking();
			e.DisplayRequestDuration();
			e.DefaultModelExpandDepth(0);
			// Zero collapses models inside operations, and -1 hides the separate models section.
			e.DefaultModelsExpandDepth(-1);
			e.ShowCommonExtensions();
			e.DocExpansion(DocExpansion.List);
			e.DefaultModelRendering(ModelRendering.Example);
			// This later call overrides the List setting above, so operations start collapsed.
			e.DocExpansion(DocExpansion.None);
		});

		var env = app.ApplicationServices.GetRequiredService<IHostEnvironment>();
		var contentRoot = Path.Combine(env.ContentRootPath, "wwwroot");

		if (Directory.Exists(contentRoot))
		{
			app.UseDirectoryBrowser(new DirectoryBrowserOptions
			{
				FileProvider = new PhysicalFileProvider(
					contentRoot
				),
				RequestPath = "/wwwroot"
			});
		}

		// Attaches Basic-scheme authorisation to the same path the UI reads the document from.
		endpoints.Map("/swagger/v1/swagger.json", _ => null!)
		.RequireAuthorization(
			new AuthorizeAttribute
			{
				AuthenticationSchemes = "Basic"
			}
		);
	}

	/// <summary>
	/// Builds a schema id by prefixing the type's name with the ids of its generic arguments, in
	/// order. For List&lt;string&gt;, the argument gives String and List`1 is cut at the backtick,
	/// giving StringList; Dictionary&lt;string, int[]&gt; gives StringInt32ArrayDictionary. In
	/// non-generic names, [] is replaced, so string[] becomes StringArray.
	/// </summary>
	internal static string FriendlySchemaName(Type modelType)
	{
		// The JSON Patch operation type keeps its full namespace-qualified name, so it cannot
		// clash with other types named Operation.
		if (modelType == typeof(swag))
			return modelType.ToString();

		if (!modelType.IsConstructedGenericType)
			return modelType.Name.Replace("[]", "Array");

		var prefix = modelType
			.GetGenericArguments()
			.Select(FriendlySchemaName)
			.Aggregate((previous, current) => previous + current);

		return prefix + modelType.Name.Split('`').First();
	}
}
