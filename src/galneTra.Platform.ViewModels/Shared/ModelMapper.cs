/*
 * Registers mappings from stored addresses and operations to their view models and create and
 * update forms, from business settings to the settings model, and from errors and background jobs
 * onto themselves, with listed members skipped.
 */
using AutoMapper;

using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Platform.Jobs;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Shared;

public class ModelMapper : ModelMap
{
	public ModelMapper()
	{
		Map<Address, Addresses.AddressModel, Addresses.Forms.CreateAddressForm, Addresses.Forms.UpdateAddressForm>();

		Map<Operation, Operations.OperationModel, Operations.Forms.CreateOperationForm, Operations.Forms.UpdateOperationForm>();

		// AutoMapper's Ignore leaves these SettingsModel members unset, so the terms and privacy
		// texts never come from the BusinessSetting source.
		Map<BusinessSetting, SettingsModel>(
		map =>
		{
			map.ForMember(e => e.TermsOfServiceText, v => v.Ignore());
			map.ForMember(e => e.PrivacyPolicyText, v => v.Ignore());
		});

		// Mapping one Error onto another leaves the target's Id unchanged.
		Map<Error, Error>(
			map =>
			{
				map.ForMember(e => e.Id, v => v.Ignore());
			});

		// Mapping one job onto another leaves the target's Id, creator, account, previous-job
		// link, history and culture untouched.
		Map<BackgroundJob, BackgroundJob>(
			map =>
			{
				map.ForMember(e => e.Id, v => v.Ignore());
				map.ForMember(e => e.CreatedBy, v => v.Ignore());
				map.ForMember(e => e.AccountId, v => v.Ignore());
				map.ForMember(e => e.PreviousBackgroundJobId, v => v.Ignore());
				map.ForMember(e => e.History, v => v.Ignore());
				map.ForMember(e => e.Culture, v => v.Ignore());
			});
	}
}
