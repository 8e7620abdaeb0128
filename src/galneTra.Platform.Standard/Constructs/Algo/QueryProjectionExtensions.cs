/*
 * Registers query projection with MVC: the optional options callback, the parser and projector as
 * singletons, and a configure-options hook. That hook appends QueryProjectionOutputFormatter to
 * MVC's output formatters.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace galneTra.Platform.Standard.Constructs.Algo;

public static class QueryProjectionExtensions
{
  public static IMvcBuilder AddQueryProjection(
    this IMvcBuilder builder,
    Action<QueryProjectionOptions>? configure = null)
  {
    if (configure is not null)
      builder.Services.Configure(configure);

    builder.Services.AddSingleton<IQueryParser, QueryParser>();
    builder.Services.AddSingleton<IQueryProjector, QueryProjector>();
    builder.Services.ConfigureOptions<QueryProjectionConfigureOptions>();
    return builder;
  }
}

internal sealed class QueryProjectionConfigureOptions(
  IOptions<JsonOptions> jsonOptions,
  IQueryProjector projector,
  ILogger<QueryProjectionOutputFormatter> logger) : IConfigureOptions<MvcOptions>
{
  public void Configure(MvcOptions options)
  {
    // Added at the end of the list, so formatters already in it are considered first. The
    // formatter receives the same singleton projector that is registered above.
    options.OutputFormatters.Add(
      new QueryProjectionOutputFormatter(jsonOptions, projector, logger));
  }
}
