/*
 * Builds, without running, a generic host for the web application. Host configuration comes from
 * several prefixed sets of environment variables. Application configuration is rebuilt from
 * scratch and differs by environment: user secrets in Development, a required test file in
 * Testing, and otherwise optional App Configuration and Key Vault sources. The web host wraps
 * module registration and module pipeline setup between caller-supplied hooks, each given as a
 * pair that runs before and after the modules.
 */
using System;
using System.IO;
using System.Reflection;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Modularity;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Azure.Identity;
using galneTra.Platform.Standard.Extensions;
using Microsoft.Extensions.Configuration.AzureAppConfiguration;

namespace galneTra.Platform.API;

public static class WebApp
{
	/// <summary>
	/// Both tuple parameters default to a pair of nulls, and each hook is invoked with a
	/// null-conditional call, so missing hooks are skipped.
	/// </summary>
	public static IHostBuilder New( string[] args,
		(Action<WebHostBuilderContext, IServiceCollection> //
			, Action<WebHostBuilderContext, IServiceCollection>)
		configureServices = default!,
		(Action<WebHostBuilderContext, IApplicationBuilder> //
			, Action<WebHostBuilderContext, IApplicationBuilder>)
		configureApp = default!)
	{
		// AppContext.BaseDirectory normally ends in a separator, so "/app/" becomes "/app", the
		// base directory itself.
		var contentRoot = Path.GetDirectoryName(AppContext.BaseDirectory) ?? throw new ArgumentNullException( "GetEntryAssembly");
		return Host.CreateDefaultBuilder(args)
				   .UseContentRoot(contentRoot)
				   .ConfigureHostConfiguration(configBuilder =>
				   {
					   // Each provider strips its prefix, so ASPNETCORE_ENVIRONMENT is read as
					   // ENVIRONMENT.
					   _ = configBuilder.AddEnvironmentVariables("DOTNET_")
								   .AddEnvironmentVariables("ASPNETCORE_")
								   .AddEnvironmentVariables("CUSTOMCONNSTR_")
								   .AddEnvironmentVariables("MYSQLCONNSTR_")
								   .AddEnvironmentVariables("SQLAZURECONNSTR_")
								   .AddEnvironmentVariables("SQLCONNSTR_")
								   .AddEnvironmentVariables("APPSETTING_")
						;
				   })
				   .ConfigureAppConfiguration((context, configBuilder) =>
				   {
					   // Removes the default builder's sources, so only those added below apply,
					   // and appsettings.{Environment}.json is not loaded.
					   configBuilder.Sources.Clear();
					   // Building the host fails if appsettings.json is missing.
					   _ = configBuilder.AddJsonFile("appsettings.json", optional: false, reloadOnChange: false)
										.AddEnvironmentVariables("ASPNETCORE_");
						if( context.HostingEnvironment.IsDevelopment())
						{
							_ = configBuilder.AddUserSecrets( Assembly.GetEntryAssembly() ?? throw new ArgumentNullException("Assembly"), optional: true);
							
						}
						else if( context.HostingEnvironment.IsTesting() )
						{
							_ = configBuilder.AddJsonFile( Path.Combine( AppContext.BaseDirectory, "appsettings.Testing.json"), optional: false, reloadOnChange: false);
						}
						else
						{
							// In this callback context.Configuration is the host configuration, so
							// this key and the Key Vault keys must come from host sources such as
							// DOTNET_ variables or arguments, not from appsettings.json added
							// above.
							if( context.Configuration[ "Configuration:AppConfiguration"].NotEmpty() )
								_ = configBuilder.AddAzureAppConfiguration( context.Configuration[ "Configuration:AppConfiguration"], optional: false );
							
							if( context.Configuration.GetSection( "Configuration:KeyVault").Exists() )
							{
								var keyVaultUri  = context.Configuration[ "Configuration:KeyVault:Uri"];
								var tenantId     = context.Configuration[ "Configuration:KeyVault:TenantId"];
								var clientId     = context.Configuration[ "Configuration:KeyVault:Key"];
								var clientSecret = context.Configuration[ "Configuration:KeyVault:Secret"];
								
								
								// Check if the configuration values are present
								
								if( keyVaultUri ==null || keyVaultUri.IsEmpty() )
								{
									// Leaving the lambda here skips the vault, so the command-line
									// source is added first so that arguments still apply when the
									// vault section exists without a Uri.
									_ = configBuilder.AddCommandLine( args);
									return;
								}
								
								// Local Azure Credentials
								// https://learn.microsoft.com/en-us/dotnet/azure/sdk/authentication/local-development-environment?tabs=azure-powershell%2Ctenantcommand
								
								if( tenantId.NotEmpty() && clientId.NotEmpty() && clientSecret.NotEmpty() )
								{
									// An explicit service-principal credential is used only when
									// tenant, client id and secret are all present.
									_ = configBuilder.AddAzureKeyVault( new Uri( keyVaultUri), new ClientSecretCredential( tenantId, clientId,     clientSecret));
								}
								else
								{
									// Otherwise the default credential chain is tried, such as
									// environment variables, managed identity or developer tool
									// sign-in.
									_ = configBuilder.AddAzureKeyVault( new Uri( keyVaultUri), new DefaultAzureCredential());
								}
							}
						}
						// Added last, so command-line arguments override every earlier source.
						_ = configBuilder.AddCommandLine( args);
				   })
				   .ConfigureLogging((hostingContext, logging) =>
				   {
					   // Adds the Debug logger next to the default builder's loggers.
					   _ = logging.AddDebug();
				   })
				   .ConfigureWebHostDefaults(webBuilder =>
				   {
					   _ = webBuilder.UseIISIntegration()
									 .ConfigureKestrel(options =>
									 {
										 // Idle keep-alive connections stay open for up to 30
										 // minutes.
										 options.Limits.KeepAliveTimeout = TimeSpan.FromMinutes( 30);
									 })
									 .CaptureStartupErrors(true)
									 .UseSetting( "detailedErrors",  false.ToString())
									 .UseShutdownTimeout( TimeSpan.FromSeconds( 30))
									 .UseStaticWebAssets()
									 .ConfigureServices((context, services) =>
									 {
										 // Caller services are registered first, then all modules,
										 // then the second hook, which can add to or replace
										 // module registrations.
										 configureServices.Item1?.Invoke( context, services);
										 _ = services.AddModules(true);
										 configureServices.Item2?.Invoke( context, services);
									 })
									 .Configure((context, app) =>
									 {
										 // Middleware order matters: the first hook runs before
										 // module middleware and endpoints, the second after them.
										 configureApp.Item1?.Invoke( context, app);
										 app.UseModules();
										 configureApp.Item2?.Invoke( context, app);
									 })
									 .UseSetting( "applicationName", Assembly.GetEntryAssembly()?.GetName().Name);
				   })
				;
	}
}
