/*
 * Registers and serves the Swagger document and UI, plus server timing, request logging and a
 * wwwroot browser in development. ConfigureServices sets up the generator with document info from
 * BusinessSetting and SalesSetting, a Bearer header scheme, the operation and document filters,
 * type mappings and schema ids from ReadableSchemaId. Configure then serves the JSON document and
 * the UI under /api. Both methods stop after the Swagger part unless SettingBase.IsDev is true, so
 * the directory browser services are registered only when the middleware using them is added.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using galneTra.Platform.API.Core;
using galneTra.Platform.API.JsonPatchs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.Telemetry;
using Metalface.AspNetCore.ServerTiming;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.JsonPatch.Operations;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;

namespace galneTra.Platform.API.Modules;

public class DevToolsModule : AppModule
{
    public void ConfigureServices(IServiceCollection services, BusinessSetting businessSetting
                                , SalesSetting salesSetting)
    {
        services.AddSwaggerGen(o =>
                               {
                                   o.SwaggerDoc("v1",
                                                new OpenApiInfo
                                                {
                                                    Title          = $"{businessSetting.Product} API",
                                                    Version        = "v1",
                                                    Description    = $"{businessSetting.Product} API",
                                                    TermsOfService = businessSetting.AppLink.Combine(businessSetting.TermsPath),
                                                    Contact = new OpenApiContact
                                                              {
                                                                  Name  = businessSetting.Company,
                                                                  Email = salesSetting.SupportEmail,
                                                                  Url   = businessSetting.AppLink
                                                              }
                                                });

                                   // Declared as an API key in the Authorization header, so the UI
                                   // sends the typed text unchanged and the user must type the
                                   // Bearer prefix.
                                   o.AddSecurityDefinition("Bearer",
                                                           new OpenApiSecurityScheme
                                                           {
                                                               Description = "JWT Authorization header using the Bearer scheme.\r\n Enter 'Bearer' [space] and then your token in the text input below.\r\nExample: \"Bearer  abc\"",
                                                               Name   = "Authorization",
                                                               In     = ParameterLocation.Header,
                                                               Type   = SecuritySchemeType.ApiKey,
                                                               Scheme = "Bearer"
                                                           });
                                   // Requires the Bearer scheme with an empty scope list.
                                   o.AddSecurityRequirement(_ => new OpenApiSecurityRequirement
                                                                 {
                                                                     { new OpenApiSecuritySchemeReference("Bearer"), [] }
                                                                 });
                                   o.OperationFilter<SecurityRequirementsOperationFilter>();
                                   o.DocumentFilter<SwaggerExcludeModelFilter>();
                                   o.IgnoreObsoleteActions();
                                   o.IgnoreObsoleteProperties();
                                   o.UseOneOfForPolymorphism();
                                   // When several actions share a path and method, only the first
                                   // description appears in the document.
                                   o.ResolveConflictingActions(o => o.First());
                                   // The ids from ReadableSchemaId are also the reference Ids that
                                   // JsonPatchOperationFilter looks up in the repository.
                                   o.CustomSchemaIds(type => ReadableSchemaId(type));
                                   o.OperationFilter<JsonPatchOperationFilter>();
                                   o.OperationFilter<ErrorOperationFilter>();
                                   // Assigned after UseOneOfForPolymorphism, this turns the option
                                   // back off, so polymorphic types are not described with oneOf.
                                   o.SchemaGeneratorOptions.UseOneOfForPolymorphism = false;
                                   // TimeSpan is shown as a string in hours:minutes:seconds form.
                                   o.MapType<TimeSpan>(() => new OpenApiSchema
                                                             {
                                                                 Type    = JsonSchemaType.String,
                                                                 Example = JsonValue.Create("00:00:00")
                                                             });
                                   // Id and EntityKind are shown as strings, with "0" and
                                   // "Default" as examples.
                                   o.MapType<Id>(() => new OpenApiSchema
                                                       {
                                                           Type    = JsonSchemaType.String,
                                                           Format  = "string",
                                                           Example = JsonValue.Create("0")
                                                       });
                                   o.MapType<EntityKind>(() => new OpenApiSchema
                                                                 {
                                                                     Type    = JsonSchemaType.String,
                                                                     Format  = "string",
                                                                     Example = JsonValue.Create("Default")
                                                                 });
                                   // SearchFilter and every constructed SearchFilter<T> appear as
                                   // objects with no listed properties.
                                   o.MapType<SearchFilter>(() => new OpenApiSchema
                                                                 {
                                                                     Type    = JsonSchemaType.Object,
                                                                     Format  = "string",
                                                                     Example = JsonValue.Create("{}")
                                                                 });
                                   o.MapType(typeof(SearchFilter<>),
                                             () => new OpenApiSchema
                                                   {
                                                       Type    = JsonSchemaType.Object,
                                                       Format  = "string",
                                                       Example = new JsonObject()
                                                   });
                                   // The XML file is named after the entry assembly and looked for
                                   // beside the binaries; if it is absent, the document has no XML
                                   // summaries.
                                   var xml = Path.Combine(AppContext.BaseDirectory, $"{Assembly.GetEntryAssembly()?.GetName().Name}.xml");

                                   if (File.Exists(xml))
                                       o.IncludeXmlComments(xml);
                               });

        // These services back the middleware that Configure adds under the same check.
        if (!SettingBase.IsDev)
            return;

        services.AddServerTiming()
                .AddDirectoryBrowser();
    }

    /// <summary>
    /// Builds a schema id recursively. A non-generic type gives its namespace and name, and a
    /// constructed generic gives its argument ids joined with no separator, followed by its name
    /// without the arity suffix. For example, Dictionary&lt;string, int&gt; becomes
    /// System.StringSystem.Int32Dictionary, because the generic type's own namespace is not
    /// included.
    /// </summary>
    internal static string ReadableSchemaId(Type modelType)
    {
        // Operation gets its Type.ToString() form, the namespace-qualified name.
        if (modelType == typeof(Operation))
            return modelType.ToString();

        // Arrays are not constructed generics, so int[] becomes "Int32Array". The namespace is kept, since
        // several models and entities share a name in different namespaces (ChatModel, OrganizationSetting).
        if (!modelType.IsConstructedGenericType)
            return (modelType.Namespace is null ? "" : modelType.Namespace + ".") + modelType.Name.Replace("[]", "Array");

        // Aggregate needs no seed here, since a constructed generic type always has at least one
        // argument.
        return modelType.GetGenericArguments()
                        .Select(ReadableSchemaId)
                        .Aggregate((previous,
                                    current) => previous      + current)                         +
               modelType.Name.Split('`')
                        .First();
    }

    public void Configure(IApplicationBuilder  app
                        , IEndpointRouteBuilder endpoints
                        , Settings              settings
                        , BusinessSetting       businessSetting)
    {
        // By default the document is served at /swagger/{documentName}/swagger.json, the path the
        // UI endpoint below points to.
        app.UseSwagger();

        app.UseSwaggerUI(o =>
                         {
                             o.SwaggerEndpoint("/swagger/v1/swagger.json", $"{businessSetting.Product} API");
                             o.DocumentTitle = businessSetting.Product;
                             // Puts the UI at /api instead of the default /swagger.
                             o.RoutePrefix   = "api";
                             o.ShowExtensions();
                             o.EnableDeepLinking();
                             o.DisplayRequestDuration();
                             // Depth 0 keeps models collapsed inside operations, and -1 hides the
                             // schemas section.
                             o.DefaultModelExpandDepth(0);
                             o.DefaultModelsExpandDepth(-1);
                             o.ShowCommonExtensions();
                             o.DocExpansion(DocExpansion.List);
                             o.DefaultModelRendering(ModelRendering.Example);
                             // This later call replaces the List setting above, so every tag
                             // starts collapsed.
                             o.DocExpansion(DocExpansion.None);
                         });

        // Everything below runs only in development.
        if (!SettingBase.IsDev)
            return;

        app.UseServerTiming()
           .UseRequestLogger();

        var environment = app.ApplicationServices.GetRequiredService<IHostEnvironment>();
        // The wwwroot folder under the content root is browsable at /wwwroot only when it exists,
        // since PhysicalFileProvider needs an existing directory.
        var targetPath  = Path.Combine(environment.ContentRootPath, "wwwroot");

        if (Directory.Exists(targetPath))
            app.UseDirectoryBrowser(new DirectoryBrowserOptions
                                    {
                                        FileProvider = new PhysicalFileProvider(targetPath),
                                        RequestPath  = "/wwwroot"
                                    });

        // Registers the document path as an endpoint marked AllowAnonymous, whose handler
        // completes without writing anything.
        endpoints.Map("/swagger/v1/swagger.json", _ => Task.CompletedTask)
                 .AllowAnonymous();
    }
}
