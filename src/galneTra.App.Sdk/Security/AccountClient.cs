/*
 * Client for account endpoints: signup, login, password change, lookups and activity checks. Login
 * and Get share one static retry policy, so transient network failures, timeouts and cancellations
 * are retried there but not in the other calls. Countries is computed locally from the Country
 * enum, while PlaceOfBirths streams from the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using Polly;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.App.Sdk.Security;

public sealed class AccountClient : ResilientHttpClient<AccountModel, AccountCreateForm, AccountUpdateForm>
{
 public AccountClient(ResilientHttpClient resilientHttpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
 : base(resilientHttpClient, jsonSerializerOptions)
 {
 }

 /// <summary>
 /// Retries up to three times after the first failure, waiting 2^(attempt-1) seconds: 1, 2, then 4
 /// seconds. That is at most four attempts over about seven seconds of waiting. Any other exception
 /// type propagates at once.
 /// </summary>
 private static readonly Polly.Retry.AsyncRetryPolicy<AccountModel> _loginRetryPolicy =
 Policy<AccountModel>
 .Handle<Exception>(e => e is HttpRequestException || e is TimeoutException || e is TaskCanceledException || e is OperationCanceledException)
 .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt - 1)));

 public Task<AccountModel> Signup(AccountCreateForm user)
 => Http.PostAsync<AccountModel>(user, "Signup");

 /// <summary>
 /// Each attempt builds a fresh request with its own thirty-second timeout. A slow server can
 /// therefore take about two minutes of attempts plus the backoff waits.
 /// </summary>
 public Task<AccountModel> Login(string userName, string userPassword)
 {
 return _loginRetryPolicy.ExecuteAsync(() =>
 Http.WithTimeout(TimeSpan.FromSeconds(30))
 .PostAsync<AccountModel>(new LoginForm { Email = userName, Password = userPassword }, "Login")
 );
 }

 public Task<bool> ChangePassword(string userName, string oldPass, string newPass)
 => Http.To(userName)
 .PostAsync<bool>(new { oldPass, newPass }, "ChangePassword");

 /// <summary>
 /// Polly passes the caller's token into each attempt, and that token is attached to the request
 /// along with the optional filter and a thirty-second timeout.
 /// </summary>
 public Task<AccountModel> Get(Action<QueryFilter> queryFilterAction = null, System.Threading.CancellationToken token = default)
 {
 return _loginRetryPolicy.ExecuteAsync(ct =>
 Http.With(queryFilterAction).With(ct).WithTimeout(TimeSpan.FromSeconds(30)).GetAsync<AccountModel>("Get"),
 token
 );
 }
 /// <summary>
 /// The email is sent as a parameter named after the argument, which is "email".
 /// </summary>
 public Task<AccountModel> ByEmail(string email) => Http.With(email, nameof(email)).GetAsync<AccountModel>("ByEmail");

 public Task<bool> IsAccountActive(Id? accountId) => Http.To(accountId).GetAsync<bool>();

 /// <summary>
 /// Sorts (name, country) tuples with the default tuple ordering: first by country name, then by
 /// enum value when names are equal. No request is made.
 /// </summary>
 public async IAsyncEnumerable<KeyValue<string, Country>> Countries()
 {
 foreach (var country in Enum.GetValues(typeof(Country)).Cast<Country>().Select(e => (e.CountryName(), e)).Order())
 yield return country;
 }

 public IAsyncEnumerable<string> PlaceOfBirths() => Http.EnumerateAsync<string>();
}
