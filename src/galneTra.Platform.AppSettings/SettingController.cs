/*
 * Exposes the platform's public settings over HTTP. These are the login and payment public keys,
 * the privacy and terms texts, and a ping that answers both GET and HEAD. A POST reload refreshes
 * configuration through SettingsService, timed when a server timing recorder is available. In
 * development the public settings also carry host diagnostics: DNS name and addresses, process
 * memory and start time, runtime and OS descriptions, and the environment name. Update writes a
 * configuration row and is marked NonAction, so routing never exposes it.
 */
using galneTra.Platform.Models.Display;
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Settings;
using galneTra.Data.Standard;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Entities;
using galneTra.Platform.Models.Setup.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Security.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting;
using Metalface.AspNetCore.ServerTiming;
using System.Net;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace galneTra.Platform.AppSettings;

public class SettingController(
	IHostEnvironment environment,
	StripeSetting stripeSetting,
	BusinessSetting businessSetting,
	IAuthorizationService auth,
	SettingsService settingsService,
	AuthSetting authSetting,
	Settings settings,
	Factory factory,
	Repository<ConfigItem> repository,
	IServerTimingRecorder? serverTiming = default
) : GenericController(factory)
{
	/// <summary>
	/// The diagnostics dictionary is built only when SettingBase.IsDev is true; otherwise Settings
	/// is left at its default.
	/// </summary>
	[AllowAnonymous]
	public IActionResult Get() =>
		Ok(Map<SettingsModel>(businessSetting, new SettingsModel
		{
			Keys = new SettingsModel.PublicKeys
			{
				Facebook = authSetting.Facebook.Key,
				Google = authSetting.Google.Key,
				Stripe = stripeSetting.Key
			},
			PrivacyPolicyText = Lang.PrivacyPolicyText,
			TermsOfServiceText = Lang.TermsOfServiceText,
			Settings = SettingBase.IsDev ? Settings():
			default
		}));

	[NonAction]
    public async Task<IActionResult> Update(string key, string? value, CancellationToken token)
    {
        var entry = await repository.FirstOrDefaultAsync(e => e.Key == key, token);

		// When no row has this key, a new row is inserted and the response is 201 Created with the
		// key as its location.
		if (entry == default)
		{
			entry = new ConfigItem { Key = key, Value = value };
            await repository.AddAsync(entry, token);
			settingsService.Reload();

			return Created(entry.Key, null);
		}

        // The update is sent as a new ConfigItem carrying the existing Id, so both the key and the
        // value are replaced on that row.
        await repository
				.UpdateAsync(new ConfigItem { Id = entry.Id, Key = key, Value = value}, token)
				.Throw();

		// Reload rereads every provider and rebinds the recorded setting instances, so injected
		// singletons see the new value.
		settingsService.Reload();

		return Ok(new { Key = entry.Key, Value = value });
    }

	[HttpPost]
	public IActionResult Reload()
	{
		// The recorder is optional and defaults to null, so timing is skipped when none is
		// registered.
		serverTiming?.BeginRecord("Reload");
		settingsService.Reload();
		serverTiming?.EndRecord();

		return Ok();
	}

	public async Task<IActionResult> Forbidden()
	{
		// Authorization runs against a new, empty Account with the Create permission requirement;
		// on failure the response is Forbid.
		if((await auth.AuthorizeAsync(User, new Account(), new PermissionRequirement(Permission.Create))).Succeeded)
			return Ok(new { 
			message=$"Super secret content, I hope you've got clearance for this {User.Identity?.Name}..."
		});

		return Forbid();
	}

	[AllowAnonymous, HttpGet("/ping"), HttpHead("/ping")]
	public IActionResult Ping() => Ok("Pong");

	
	[AllowAnonymous,HttpGet("/privacy-policy")]
	public IActionResult PrivacyPolicy() => Ok(Lang.PrivacyPolicyText);

	[AllowAnonymous,HttpGet("/terms-of-service")]
	public IActionResult TermsOfService() => Ok(Lang.TermsOfServiceText);

    /// <summary>
    /// Both DNS calls resolve the local host name each time this runs.
    /// </summary>
    private Dictionary<string, object> Settings() {
		using var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
		var dnsHost = Dns.GetHostName();
		var dnsHostEntry = Dns.GetHostEntry(dnsHost);

		return new Dictionary<string, object>
		{
			["Dns"] = new Dictionary<string, object>
			{
				["hostName"] = dnsHost,
				["HostEntry"] = new Dictionary<string, object>
				{
					["Aliases"]     = dnsHostEntry.Aliases,
					["AddressList"] = dnsHostEntry
									.AddressList
									.Select(e => e.ToString())
									.ToArray()
				}
			},
			["process"] = new Dictionary<string, object>
			{
				["Id"] =	currentProcess.Id,
				["ProcessName"] =			currentProcess.ProcessName,
				["MachineName"] =			currentProcess.MachineName,
				["MaxWorkingSet"] =			currentProcess.MaxWorkingSet.ToInt64(),
				["MinWorkingSet"] =			currentProcess.MinWorkingSet.ToInt64(),
				["PagedMemorySize64"] =		currentProcess.PagedMemorySize64,
				["PeakWorkingSet64"] =		currentProcess.PeakWorkingSet64,
				["PrivateMemorySize64"] =	currentProcess.PrivateMemorySize64,
				["StartTime"] =				currentProcess.StartTime,
				["FrameworkDescription"] =	RuntimeInformation.FrameworkDescription,
				["OSDescription"] =			RuntimeInformation.OSDescription,
				["OSArchitecture"] =		RuntimeInformation.OSArchitecture,
				["GetRuntimeDirectory"] =	RuntimeEnvironment.GetRuntimeDirectory()
			},
			["EnvironmentName"] = environment.EnvironmentName
		};
    }
}
