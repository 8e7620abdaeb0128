/*
 * Registers JSON Patch handling on MVC options. It adds a filter for every action and a Newtonsoft
 * patch input formatter placed ahead of the other input formatters. The formatter is taken from a
 * temporary MVC setup that uses snake-case names, string enums, a nesting limit of 10 and the
 * other serializer settings below, and that container is disposed afterwards. AddJsonPatch runs
 * while MvcOptions is being configured and returns the same options so calls can be chained.
 */
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using galneTra.Platform.Standard.Models.Settings;

namespace galneTra.Platform.API.JsonPatchs;

/// <summary>
/// Only AddJsonPatch lives here, and it is internal, so callers outside this assembly reach it only
/// through code shown elsewhere in the same project.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Every action gets the patch filter, and a Newtonsoft formatter is installed that reads JSON
    /// Patch bodies.
    /// </summary>
    internal static MvcOptions AddJsonPatch(this MvcOptions options, Settings settings)
    {
        // The filter is added as an object rather than by type, so this one instance is registered
        // as a global filter.
        options.Filters.Add(new JsonPatchDocumentFilterAttribute());

        // The formatter sits at index 0 so it is tried before the other input formatters for patch
        // documents.
        options.InputFormatters.Insert(
                                       0,
                                       GetJsonPatchInputFormatter()
                                      );

        // The local function below is declared after the return, which C# allows, and is still
        // called above it.
        return options;

        // Builds a separate, throwaway container only to obtain a formatter configured with these
        // serializer settings. The application's own MVC setup is left unchanged.
        NewtonsoftJsonPatchInputFormatter GetJsonPatchInputFormatter()
        {
            // The using declaration disposes this temporary provider when the local function
            // returns, while the formatter taken from it stays referenced by the application's
            // options.
            using var serviceProvider = new ServiceCollection().AddLogging()
                                                               .AddMvc()
                                                               .AddNewtonsoftJson(e =>
                                                                                  {
                                                                                      // Input nested deeper than 10 levels fails to
                                                                                      // deserialize.
                                                                                      e.SerializerSettings.MaxDepth = 10;
                                                                                      // A reference loop is skipped instead of raising an
                                                                                      // error.
                                                                                      e.SerializerSettings.ReferenceLoopHandling
                                                                                          = ReferenceLoopHandling.Ignore;
                                                                                      // With Ignore, a JSON null is skipped and does not
                                                                                      // overwrite the target member.
                                                                                      e.SerializerSettings.NullValueHandling
                                                                                          = NullValueHandling.Ignore;
                                                                                      // Members holding default values are kept rather
                                                                                      // than omitted.
                                                                                      e.SerializerSettings.DefaultValueHandling
                                                                                          = DefaultValueHandling.Include;
                                                                                      // Indentation only shapes JSON that is written, not
                                                                                      // how patch bodies are read.
                                                                                      e.SerializerSettings.Formatting
                                                                                          = Formatting.Indented;
                                                                                      // Date-like strings are read as DateTimeOffset,
                                                                                      // keeping their offset instead of converting to
                                                                                      // local time.
                                                                                      e.SerializerSettings.DateParseHandling
                                                                                          = DateParseHandling.DateTimeOffset;
                                                                                      // Property names are read in snake case, so
                                                                                      // FirstName is matched as first_name.
                                                                                      e.SerializerSettings.ContractResolver
                                                                                          = new DefaultContractResolver
                                                                                          {
                                                                                              NamingStrategy =
                                                                                                  new SnakeCaseNamingStrategy()
                                                                                          };
#pragma warning disable CS0612
                                                                                      e.SerializerSettings.Converters
                                                                                       .Add(new Newtonsoft.Json
                                                                                                .Converters.StringEnumConverter());
#pragma warning restore CS0612
                                                                                  }
                                                                                 )
                                                               .Services
                                                               .BuildServiceProvider();

            // Reading Value runs the options setup, including the Newtonsoft configuration above,
            // which is where the patch formatter gets registered.
            var mvcOptions = serviceProvider.GetRequiredService<IOptions<MvcOptions>>();

            // First throws if AddNewtonsoftJson registered no patch formatter.
            return mvcOptions.Value
                          .InputFormatters.OfType<NewtonsoftJsonPatchInputFormatter>()
                          .First();
        }
    }
}
