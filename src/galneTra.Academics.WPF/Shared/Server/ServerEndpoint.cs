/*
 * Tracks one server address and probes whether it can be used, exposing each result as an
 * observable flag for UI bindings. The constructor classifies the address as loopback or DNS-named
 * and starts a fire-and-forget probe. UpdateAsync then runs three checks in order: reachable,
 * ready, and has accounts, each skipped unless the previous one succeeded. Every network call goes
 * through a policy that gives each attempt 5 seconds and retries transitional failures after 2 s
 * and then 4 s. IsUpdating is shared by the three checks and makes a second UpdateAsync return
 * early while a probe is running. Equality and hashing depend only on the URI.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.NetworkInformation;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Network;
using galneTra.Platform.Standard.Extensions;
using Polly;
using Polly.Timeout;
using Polly.Wrap;

namespace galneTra.Academics.WPF.Shared.Server
{
    public partial class ServerEndpoint : ObservableObject, IEquatable<ServerEndpoint>
    {
        /// <summary>
        /// NotNull tells nullable analysis that Name holds a value once the constructor has run,
        /// even though the field is declared nullable.
        /// </summary>
        [ObservableProperty] [NotNull] private string? _name;
        [ObservableProperty] [NotNull] private Uri? _uri;
        [ObservableProperty] private bool _isLocal;
        [ObservableProperty] private bool _isCloud;
        [ObservableProperty] private bool _isLive;
        [ObservableProperty] private bool _isReady;
        /// <summary>
        /// Starts true and is set back to true when the account query fails, so only a successful
        /// answer of false reports that no accounts exist.
        /// </summary>
        [ObservableProperty] private bool _hasAnyAccount = true;
        /// <summary>
        /// Each probe sets this while it awaits the network and clears it in its finally block;
        /// UpdateAsync reads it to skip overlapping cycles.
        /// </summary>
        [ObservableProperty] private bool _isUpdating;

        // Resilience policy: Retry up to 2 times with exponential backoff for transitional failures,
        // and apply a 5-second timeout for each network operation.
        private readonly AsyncPolicyWrap _resiliencePolicy = Policy.WrapAsync(
            Policy.Handle<Exception>(e => e.IsTransitional())
                .WaitAndRetryAsync(2, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))),
            Policy.TimeoutAsync(TimeSpan.FromSeconds(5))
        );

        public ServerEndpoint(string name, Uri uri)
        {
            ArgumentNullException.ThrowIfNull(uri);
            Name = name;
            Uri = uri;
            IsLocal = uri.IsLoopback;
            IsCloud = Uri is { IsLoopback: false, HostNameType: UriHostNameType.Dns };
            // Update is async void, so the constructor returns before any probe finishes and the
            // flags change later through property notifications.
            Update();
        }

        private static bool HasInternetRoute()
        {
            // A route means an interface that is up, is not loopback or tunnel, and has at least
            // one gateway address.
            return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up &&
                n.NetworkInterfaceType is not (NetworkInterfaceType.Loopback or NetworkInterfaceType.Tunnel) &&
                n.GetIPProperties().GatewayAddresses.Count > 0);
        }

        /// <summary>
        /// Updates the ServerEndpoint by checking if the server is live.
        /// </summary>
        private async Task UpdateIsLiveAsync(CancellationToken token)
        {
            try
            {
                // Once an endpoint is live it is not probed again; raising PropertyChanged still
                // lets bindings refresh.
                if (IsLive)
                {
                    OnPropertyChanged(nameof(IsLive));
                    return;
                }

                // For non-local servers, use a fallback offline mode if no network interface with an 
                // internet route is available
                if (!IsLocal && (!NetworkInterface.GetIsNetworkAvailable() || !HasInternetRoute()))
                {
                    // Loopback servers skip this check, so a machine with no network can still
                    // probe its own server.
                    IsLive = false;
                    return;
                }

                // Set IsUpdating true AFTER the early check so isUpdating doesn't block Update() outright.
                IsUpdating = true;
                // Only exceptions are retried, so a false result returns at once. A transitional
                // failure on every attempt costs at most 5+2+5+4+5 = 21 seconds before the catch
                // below sets IsLive false.
                IsLive = await _resiliencePolicy.ExecuteAsync(cancellationToken => NetworkHelper.IsLive(Uri!, cancellationToken), token);
            }
            catch (Exception e)
            {
                WpfLogger.Log(e);
                IsLive = false;
            }
            finally
            {
                IsUpdating = false;
            }
        }

        private async Task UpdateIsReadyAsync(CancellationToken token)
        {
            // Reads the backing field, so readiness is probed only after the live check succeeded.
            if (!_isLive)
                return;

            try
            {
                if (IsReady)
                {
                    OnPropertyChanged(nameof(IsReady));
                    return;
                }

                IsUpdating = true;
                IsReady = await _resiliencePolicy.ExecuteAsync(cancellationToken => NetworkHelper.IsReady(Uri!, cancellationToken), token);
            }
            catch (Exception e)
            {
                WpfLogger.Log(e);
                IsReady = false;
            }
            finally
            {
                IsUpdating = false;
            }
        }

        private async Task UpdateHasAnyAccountAsync(CancellationToken token)
        {
            // Accounts are queried only on a server that is both live and ready; otherwise
            // HasAnyAccount keeps its previous value.
            if (!_isLive || !_isReady)
                return;

            try
            {
                IsUpdating = true;
                HasAnyAccount = await _resiliencePolicy.ExecuteAsync(
                    async cancellationToken =>
                    {
                        using HttpClient httpClient = new();
                        var response = await httpClient.SendAsync(
                            new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(Uri!.AbsoluteUri), "/api/account/any")),
                            HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                        response.EnsureSuccessStatusCode();
                        var anyResponse = await response.Content.ReadAsStringAsync(cancellationToken);
                        // The body must parse as a boolean; any other text, such as JSON or an
                        // empty body, counts as no accounts.
                        return bool.TryParse(anyResponse, out var hasAnyAccount) && hasAnyAccount;
                    }, token);
            }
            catch (Exception e)
            {
                WpfLogger.Log(e);
                HasAnyAccount = true;
            }
            finally
            {
                // Raised even when the value did not change, so bindings re-read it after every
                // query.
                OnPropertyChanged(nameof(HasAnyAccount));
                IsUpdating = false;
            }
        }

        public async Task UpdateAsync()
        {
            // A missing address resets every flag, including HasAnyAccount, which then differs
            // from its default of true.
            if (string.IsNullOrWhiteSpace(Uri?.ToString()))
            {
                IsLocal = false;
                IsCloud = false;
                IsLive = false;
                IsReady = false;
                HasAnyAccount = false;
                return;
            }

            IsLocal = Uri.IsLoopback;
            IsCloud = Uri is { IsLoopback: false, HostNameType: UriHostNameType.Dns };

            // Don't run a second concurrent probe cycle.
            if (IsUpdating)
                return;

            // The order matters because each later check reads the flags set by the earlier one.
            await UpdateIsLiveAsync(CancellationToken.None);
            await UpdateIsReadyAsync(CancellationToken.None);
            await UpdateHasAnyAccountAsync(CancellationToken.None);
        }

        public async void Update()
        {
            try
            {
                await UpdateAsync();
            }
            catch (Exception e)
            {
                WpfLogger.Log(e);
            }
        }

        public static ServerEndpoint FromUri(Uri? uri)
        {
            if(uri == null)
            {
                Uri defaultUri = new(Uri.UriSchemeHttp + "://" + "localhost");
                return new ServerEndpoint(R.This_Machine, defaultUri);
            }
            
            // Loopback addresses get the local machine's name; any other address is named by its
            // host.
            var name = uri.IsLoopback ? R.This_Machine : uri.Host ?? R.Server;

            return new(name, uri);
        }

        public static implicit operator ServerEndpoint(Uri uri) => FromUri(uri);
        /// <summary>
        /// Converting a null endpoint yields null instead of throwing.
        /// </summary>
        public static implicit operator Uri?(ServerEndpoint endpoint) => endpoint?.Uri;

        public bool Equals(ServerEndpoint? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Name takes no part in equality, so two endpoints with the same URI and different
            // names are equal.
            return Equals(Uri, other.Uri);
        }

        public override bool Equals(object? obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base instance.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((ServerEndpoint)obj);
        }

        /// <summary>
        /// Hashes the same URI that equality compares, which keeps the two consistent for
        /// dictionary and set use.
        /// </summary>
        public override int GetHashCode() => Uri!.GetHashCode();

        public static bool operator ==(ServerEndpoint? left, ServerEndpoint? right) => Equals(left, right);
        public static bool operator !=(ServerEndpoint? left, ServerEndpoint? right) => !Equals(left, right);

        /// <summary>
        /// Falls back to the host name when no name was set.
        /// </summary>
        public override string ToString() => _name ?? _uri?.Host;
    }
}
