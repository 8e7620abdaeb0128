/*
 * Pairs HTTP calls for notification actions with a SignalR hub stream. StartAsync obtains a
 * connection from the factory and starts it only if it is disconnected. It then copies each
 * streamed action's operation into the shared OperationHub. StopAsync asks the factory again and
 * disposes whatever connection it returns, so both methods depend on the factory handing back the
 * same connection.
 */
using System.Collections.Generic;
using System;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.App.Sdk.Security;
using galneTra.Communication.Standard;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using System.Runtime.CompilerServices;
using galneTra.Platform.ViewModels.Communication.Notifications;
using Microsoft.AspNetCore.SignalR.Client;



namespace galneTra.App.Sdk.Communication
{
    public class NotificationClient : ResilientHttpClient<ActionModel>,IGetAll<ActionModel>
    {
        /// <summary>
        /// A factory rather than an instance, called anew on every StartAsync pass and in
        /// StopAsync.
        /// </summary>
        private readonly Func<HubConnection> _hubConnection;

        /// <summary>
        /// Receives a new record for each operation read from the hub stream.
        /// </summary>
        private readonly OperationHub _operationHub;

        /// <summary>
        /// Unlike the other clients, passes its own class name as a third base argument.
        /// </summary>
        public NotificationClient(Func<HubConnection> hubConnection, OperationHub operationHub, ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : base(resilientHttpClient, jsonSerializerOptions, nameof(NotificationClient))
        {
            _operationHub = operationHub;
            _hubConnection = hubConnection;
        }

        /// <summary>
        /// notificationId defaults to null, so Read() can be called without an id, and it is still
        /// passed to With with its name.
        /// </summary>
        public async Task Read(Id? notificationId = null) => await Http.With(notificationId, nameof(notificationId)).GetAsync(nameof(Read));
        /// <summary>
        /// Passes the id to With without a name, unlike Read.
        /// </summary>
        public async Task<ActionModel> By(Id operationId) => await Http.With(operationId).GetAsync<ActionModel>(nameof(By));
        public Task<int> Count() => Http.GetAsync<int>(nameof(Count));

        public IAsyncEnumerable<ActionModel> All(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ActionModel>(nameof(All));

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // Loops until the stream ends, the connection is found not disconnected, or a 401
            // arrives. The finally block waits one second after every pass, including those that
            // break. A cancelled token ends the loop by making that Task.Delay throw.
            while (true)
            {
                try
                {
                    var hubConnection = _hubConnection();

                    // Because continue still runs finally, a null connection is retried one second
                    // later.
                    if (hubConnection is null) continue;

                    // A Connecting, Connected or Reconnecting connection ends the loop without
                    // subscribing to its stream.
                    if (hubConnection.State != HubConnectionState.Disconnected) break;

                    await hubConnection.StartAsync(cancellationToken);

                    // The handler writes the close exception's message to standard error;
                    // exception may be null, so ?. guards it.
                    hubConnection.Closed += async (exception) => await Console.Error.WriteLineAsync(exception?.Message);

                    // Streams ActionModel items from the hub method named Events. The loop below
                    // runs until the server completes the stream or the token is cancelled.
                    var operations = hubConnection.StreamAsync<ActionModel>("Events", cancellationToken);

                    // Copies the operation's fields into a new object instead of pushing the
                    // received one.
                    await foreach (var operation in operations)
                        _operationHub.Push(new()
                        {
                            Id = operation.Operation.Id,
                            EntityId = operation.Operation.EntityId,
                            MaxSteps = operation.Operation.MaxSteps,
                            Step = operation.Operation.Step,
                            StepName = operation.Operation.StepName,
                            Entity = operation.Operation.Entity,
                            Action = operation.Operation.Action,
                            State = operation.Operation.State
                        });


                    break;
                }
                catch (HttpRequestException exception) when (exception.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // An Unauthorized HTTP failure stops retrying. Any other exception falls to
                    // the empty catch and loops again.
                    break;
                }
                catch
                {
                }
                finally
                {
                    await Task.Delay(1000, cancellationToken);
                }
            }
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            // ?.Invoke yields null when the factory field is null, and the method then returns
            // early.
            var hubConnection = _hubConnection?.Invoke();
            if (hubConnection is null || hubConnection.State == HubConnectionState.Disconnected) return;
            // Disposes the connection rather than calling StopAsync on it.
            await hubConnection.DisposeAsync();
        }
    }
}
