/*
 * Validates, queues and sends SMS deliveries. The batch Enqueue finds a batch's items that have no
 * background job yet and hands each to the single-item Enqueue. That method schedules a job that
 * calls Send and stores the job id on the item. Send re-runs Validate, picks the cheapest enabled
 * profile for the number's country and sends through the vendor that matches it. It then records
 * route, quantity, provider, cost and the vendor reference, and sets the operation state. Parse
 * and CalculateLength supply the country and the message length that Validate and Send rely on.
 */
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Telemetry;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PhoneNumbers;
using System.ComponentModel;

namespace galneTra.Communication.SMS
{
	using galneTra.Communication.Standard.Defs;
	using galneTra.Communication.Standard.Settings;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Threading;
	using System.Threading.Tasks;

	public class SmsService : BaseAPI<DeliveryItem,SmsService>
	{
		/// <summary>
		/// The job queue, vendors and settings are wrapped in Lazy, so the factory resolves each
		/// one on first use rather than when the service is built.
		/// </summary>
		private readonly Lazy<IJobQueue> _jobQueue;
		private readonly PhoneNumberUtil _libPhoneNumber;
		private readonly Lazy<IEnumerable<ISmsVendor>> _smsProviders;
		private readonly Lazy<SmsSetting> _smsSetting;

		public SmsService(Factory factory) : base(factory)
		{
			_jobQueue = new Lazy<IJobQueue>(factory.New<IJobQueue>);
			_libPhoneNumber = PhoneNumberUtil.GetInstance();
			_smsProviders = new Lazy<IEnumerable<ISmsVendor>>(factory.New<IEnumerable<ISmsVendor>>);
			_smsSetting = new Lazy<SmsSetting>(factory.New<SmsSetting>);
		}

		[DisplayName("Send Email #{0}")]
		public async Task Send(long deliveryId, Operation jobOperation,
			CancellationToken cancellation)
		{
			try
			{
				var repository = _repository.Of<DeliveryItem>();

				var smsDelivery = await repository.FirstAsync(deliveryId, cancellation);

				// Validation runs before the state check, so an invalid delivery throws whatever
				// state the operation is in.
				var status = await Validate(smsDelivery, cancellation);

				if (status.IsFailure())
					throw (Error)status;


				// Only an operation in the Delivering state goes on to send; any other state ends
				// the job quietly.
				if (jobOperation.State != ActionState.Delivering)
					return;

				smsDelivery = await repository.FirstAsync(deliveryId, cancellation);

				var (_, country) = Parse(smsDelivery.SmsDetails.PhoneNumber);

				// Picks the cheapest enabled profile for the country. Settings can change after
				// validation, so this can still come back null.
				var profile = _smsSetting.Value.Profiles
					.Where(e => e.IsEnabled && e.Countries.Contains(country)).OrderBy(e => e.UnitCost)
					.FirstOrDefault();

				if (profile == null)
				{
					throw new Error($"No SMS profile found for country {country}.");
				}

				// First throws if no registered vendor matches the profile's Vendor; the catch
				// below logs it and rethrows.
				var provider = _smsProviders.Value
					.First(e => e.Vendor == profile.Vendor);

				// Send the SMS
				var result = await provider.Send(smsDelivery.SmsDetails.PhoneNumber, string.Empty,
					smsDelivery.SmsDetails.Body, cancellation);

				smsDelivery.SmsDetails.Quantity = result.Quantity;
				smsDelivery.SmsDetails.Route = result.Route;
				smsDelivery.SmsDetails.Provider = provider.Vendor;

				// The route, quantity and provider are saved before any cost is written, so they
				// are stored even if a later write fails.
				await repository.UpdateAsync(smsDelivery, cancellation).Throw();

				// Each missing part of the vendor's amount falls back separately: a value of zero,
				// the delivery's country, and that country's currency.
				var money = new Money
				{
					Value = result.Amount?.Value ?? decimal.Zero, Country = result.Amount?.Country ?? smsDelivery.SmsDetails.Country,
					Currency = result.Amount?.Currency ?? smsDelivery.SmsDetails.Country.Currency()
				};

				// add money to DB
				await repository.Of<Money>(true).AddAsync(money, cancellation).Throw();

				// The new Money row's id and the vendor's reference are written onto the
				// operation, linking the charge to the job.
				await repository.Of<Operation>(true).Update(jobOperation.Id)
					.Set(e => e.AmountId, money.Id)
					.Set(e => e.Number, result.Reference)
					.SaveAsync(cancellation).Throw();

				if (result.State.IsFailure())
				{
					// A failed send that still carries a non-zero charge counts as Billed; only a
					// failure with no charge or a zero charge becomes Failed.
					if (result.Amount == null || result.Amount == Money.Zero)
					{
						jobOperation.State = ActionState.Failed;
					}
					else
					{
						jobOperation.State = ActionState.Billed;
					}
				}
				else
				{
					jobOperation.State = ActionState.Billed;
				}

				await repository.Of<Operation>(true)
					.Update(jobOperation)
					.Set(e => e.State, jobOperation.State)
					.SaveAsync(cancellation).Throw();

				// This throws only after the final state is saved, so a vendor failure fails the
				// job without losing the recorded cost.
				result.State.ThrowIfFailed(result.Error);
			}
			catch (Exception e)
			{
				_logger.Error(e);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}
		}

		public async Task<IActionResult> Validate(DeliveryItem deliveryItem,
			CancellationToken token)
		{
			try
			{
				if (deliveryItem.SmsDetails == null)
				{
					return UnprocessableEntity(Lang.Sms_details_are_empty_);
				}

				var (count, smsCount) = CalculateLength(deliveryItem.SmsDetails.Body);
				// A count of zero skips this check, so an empty body passes here and is rejected
				// further down. Any body longer than one part is rejected, for example 161 counted
				// characters, which give 2 parts.
				if (count > 0 && smsCount != 1)
				{
					throw new Error(string.Format(Lang.Message_is_too_long__Expected__0__characters__but_received__1__characters_,
							160, count))
					{ Status = System.Net.HttpStatusCode.UnprocessableEntity };
				}

				// Confirm phoneNumber is valid
				var (_, country) = Parse(deliveryItem.SmsDetails.PhoneNumber);
				// Parse returns 0 when the number cannot be parsed or is not a valid number.
				if (country == 0)
				{
					return UnprocessableEntity(string.Format(Lang.Unknown_country_for_phone_number__0___please_use_a_valid_phone_number_with_country_code_,
							deliveryItem.SmsDetails.PhoneNumber));
				}

				// The country is set on the delivery item that was passed in, and the profile
				// check below reads it from there.
				deliveryItem.SmsDetails.Country = country;

				// Check if we can send sms to that country
				if (!_smsSetting.Value.Profiles.Any(e => e.IsEnabled && e.Countries.Contains(deliveryItem.SmsDetails.Country)))
				{
					return UnprocessableEntity(string.Format(Lang.Sending_sms_to__0__is_not_supported_by_for_your_account_, deliveryItem.SmsDetails.Country));
				}

				if (deliveryItem.SmsDetails.Body.IsEmpty())
				{
					return UnprocessableEntity(Lang.Message_body_is_empty_);
				}

				deliveryItem.Name ??= Lang.Send_Sms;

				return Ok;
			}
			catch (Exception e)
			{
				// The Error thrown for a long message is caught here and returned as a 422 result
				// carrying its message.
				return Result(e.Message, null, 422);
			}
		}

		public async Task<IActionResult> Enqueue(DeliveryBatch deliveryBatchOrder, CancellationToken cancellation)
		{
			try
			{
				IActionResult result = null;

				// Items that already have a BackgroundJobId are left out, so running this again
				// does not queue them twice.
				var deliveries = await _repository.Where<DeliveryItem>(e =>
						e.BatchId == deliveryBatchOrder.Id && e.BackgroundJobId == null)
					.ToListAsync(cancellation);


				// Each item is queued on its own; a failed item does not stop the ones after it.
				foreach (var deliveryItem in deliveries)
				{
					var itemResult = await Enqueue(deliveryItem.Id, cancellation);
					if (result == null || !result.IsFailure())
						result = itemResult;
				}

				// Returns the first failure, or else the last item's result; with no pending items it returns Ok.
				return result ?? Ok;
			}
			catch (Exception e)
			{
				return Error(e);
			}
		}

		public async Task<IActionResult> Enqueue(long deliveryId, CancellationToken cancellation)
		{
			try
			{
				// Enqueue the job for processing
				var jobContext = await _jobQueue.Value.Enqueue<SmsService>((smsService, token) =>
						() => smsService.Send(deliveryId, null, token),
					options =>
					{
						// The job gets a ten-minute timeout and an Until bound of one hour after
						// the time it is enqueued.
						options.WithTimeout(TimeSpan.FromMinutes(10))
							.Until(DateTimeOffset.UtcNow.AddHours(1));
					});


				var repository = _repository.Of<DeliveryItem>();

				var deliveryItem = await repository.FirstAsync(deliveryId, cancellation);

				// If the queue returned no job id, this throws the queue's error, or a new Error
				// when there is none. The catch then turns it into an error result.
				await repository.Update(deliveryItem.Id)
					.Set(e => e.BackgroundJobId, jobContext.Id ?? throw jobContext.Error ?? new Error(
						string.Format(Lang.SmsService_Enqueue_Failed_to_enqueue_job_for_sms_delivery__0_, deliveryItem.Id)))
					.SaveAsync(cancellation).Throw();


				return OkAt((Id)deliveryId);
			}
			catch (Exception e)
			{
				return Error(e);
			}

		}

		public (string Number, Country Country) Parse(string number)
		{

			try
			{
				// Spaces, dashes and parentheses are stripped and a leading "00" becomes "+". For
				// example, "0044 (20) 1234-5678" becomes "+442012345678".
				number = number.Trim().RemoveAll(" ", "-", "(", ")");

				if (number.StartsWith("00"))
				{
					number = "+" + number.Remove(0, 2);
				}

				// With a null default region, the library can only read numbers in international
				// form. Anything else throws, and the catch returns country 0.
				var i = _libPhoneNumber.Parse(number, null);

				// The country is found by matching the library's two-letter region code against
				// each Country's culture Alpha2, skipping the default value.
				var country = Enum.GetValues<Country>().FirstOrDefault(e => e != default && e.Culture()?.Alpha2 == _libPhoneNumber.GetRegionCodeForNumber(i));

				if (_libPhoneNumber.IsValidNumber(i))
				{
					return (number, country);
				}

				return (number, 0);
			}
			catch (Exception e)
			{
				_logger.LogError(e, Lang.SmsService_Parse_Error_parsing_phone_number);
				// Any exception gives country 0, including one thrown by Trim when the input is
				// null.
				return (number, 0);
			}

		}

		/// <summary>
		/// Check Phone Number validity
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public bool IsValidNumber(string number)
		{
			try
			{
				// The number is normalized the same way as in Parse, so both methods accept the
				// same input forms.
				number = number.Trim().RemoveAll(" ", "-", "(", ")");

				if (number.StartsWith("00"))
				{
					number = "+" + number.Remove(0, 2);
				}

				var i = _libPhoneNumber.Parse(number, null);
				return _libPhoneNumber.IsValidNumber(i);
			}
			catch (Exception e)
			{
				_logger.LogError(e, Lang.SmsService_IsValidNumber_Error_parsing_phone_number);
				return false;
			}
		}

		/// <summary>
		/// This method determines the number of characters based on the given text and super text settings
		/// If text exceed either super text settings or normal text setting it returns null value
		/// </summary>
		/// <param name="text"></param>
		/// <returns>The character count and the number of message parts (1 to 3), or null when empty or too long</returns>
		public (int Count,int? Sms) CalculateLength(string text)
		{
			// These characters each count as two toward the length.
			IReadOnlyCollection<char> charactersWithTwoLength = [ '|', '^', '€', '{', '}', '[', '~', ']', '\\' ];
			var length = 0;

			if (string.IsNullOrEmpty(text))
				return (length, default);

			// For example, "a{b" counts as 4.
			length = text.Sum(t => charactersWithTwoLength.Contains(t) ? 2 : 1);

			int? type;

			// A length of 160 gives 1 part, 200 gives 2, 400 gives 3, and 460 gives null.
			if (length <= 160)
			{
				type = 1;
			}
			else if (length <= 306)
			{
				type = 2;
			}
			else if (length <= 459)
			{
				type = 3;
			}
			else
			{ 
				type = null;
			}
			return (length, type);
		}
	}
}
