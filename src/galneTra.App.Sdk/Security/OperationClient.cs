/*
 * Client for operations awaiting a decision. Approve and Decline do not send anything themselves;
 * they return delegates that issue the PUT each time they are invoked.
 */
using System;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.Platform.ViewModels.Shared.Operations.Forms;

namespace galneTra.App.Sdk.Security;

public class OperationClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
 : ResilientHttpClient<OperationModel, OperationCreateForm, OperationUpdateForm>(httpClient, jsonSerializerOptions)
{
 public Func<Task> Approve(Id operationId) => () => Http.To(operationId).PutAsync("Approve");
 /// <summary>
 /// The decline message is supplied when the delegate is called, not when it is created.
 /// </summary>
 public Func<string, Task> Decline(Id operationId) => (string message) => Http.To(operationId).With(message).PutAsync("Decline");
}
