/*
 * Builds Application Insights events, metrics and exception records from the platform's telemetry
 * calls and sends each one through a single shared TelemetryClient. The constructor runs
 * Initialize, which stamps global properties and context on the client: build branch, UI language,
 * working set, OS, user name and public address. Every later item therefore carries that context,
 * and Set adds or replaces such properties afterward. Each event method creates an EventTelemetry,
 * adds fixed properties such as EntityKind or ActionState, appends the caller's key/value pairs,
 * then tracks the event.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using Humanizer;

namespace galneTra.Platform.Telemetry
{
	/// <summary>
	/// Also serves as an ITelemetryInitializer: Initialize below, with its optional ITelemetry
	/// parameter, matches that interface's Initialize(ITelemetry) signature.
	/// </summary>
	internal class ApplicationInsightsTelemetry : ITelemetry, ITelemetryInitializer
	{
		/// <summary>
		/// Initialize is async void, so the constructor starts it without awaiting it. The
		/// constructor can return before the public address lookup finishes, and items sent in that
		/// gap go out without Location.Ip.
		/// </summary>
		public ApplicationInsightsTelemetry(TelemetryClient telemetryClient)
		{
			_telemetryClient = telemetryClient;
			Initialize();
		}

		/// <summary>
		/// Uses the indexer, so a repeated name replaces the earlier value instead of throwing. The
		/// property rides on every item the client sends from then on.
		/// </summary>
		public void Set(string propertyName, string propertyValue)
		{
			_telemetryClient.Context.GlobalProperties[propertyName] = propertyValue;
		}

		public void Error(Exception exception)
		{
			_telemetryClient.TrackException(exception);
		}

		/// <summary>
		/// The message travels beside the exception as a custom property named Message.
		/// </summary>
		public void Error(Exception exception, string message)
		{
			_telemetryClient.TrackException(exception, new Dictionary<string, string>() {
					{ "Message", message }
				});
		}

		/// <summary>
		/// The event name is the EntityAction's name. EntityKind comes from
		/// Kind&lt;EntityKind&gt;() on the static type TEntity, not on the runtime type of entity.
		/// Name is added only when entity implements IHaveName; a null entity fails that test and
		/// simply gets no Name. Caller keys go through Properties.Add, so a key repeated in
		/// properties, or equal to EntityKind, ActionState or Name, throws ArgumentException before
		/// anything is tracked.
		/// </summary>
		public void Emit<TEntity>(TEntity entity, EntityAction entityAction, ActionState actionState, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(entityAction.ToString());
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Kind<EntityKind>().ToString());
			eventTelemetry.Properties.Add("ActionState", actionState.ToString());
			if (entity is IHaveName)
				eventTelemetry.Properties.Add("Name", ((IHaveName)entity).Name);

			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		/// <summary>
		/// Sends one metric sample with the value exactly as given. Property keys must be unique
		/// here too, or Add throws before tracking.
		/// </summary>
		public void Emit(string metricName, double value, params (string Key, string Value)[] properties)
		{
			var metricTelemetry = new MetricTelemetry(metricName, value);

			foreach (var property in properties)
				metricTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackMetric(metricTelemetry);
		}

		/// <summary>
		/// The lifecycle methods from here on share one shape: the caller's event name, ActionState
		/// set to the matching ActionState member, then the caller's pairs. For example,
		/// Completed("Import", ("Count", "3")) sends event Import with ActionState Completed and
		/// Count 3.
		/// </summary>
		public void Completed(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Completed.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Failed(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Failed.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Succeeded(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Succeeded.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Starting(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Starting.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		/// <summary>
		/// The overloads without a name use the state itself as the event name, so Starting() sends
		/// event Starting with ActionState Starting.
		/// </summary>
		public void Starting(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Starting");
			eventTelemetry.Properties.Add("ActionState", ActionState.Starting.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Started(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Started.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Started(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Started");
			eventTelemetry.Properties.Add("ActionState", ActionState.Started.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Stopping(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Stopping.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Stopping(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Stopping");
			eventTelemetry.Properties.Add("ActionState", ActionState.Stopping.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Stopped(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Stopped.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Stopped(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Stopped");
			eventTelemetry.Properties.Add("ActionState", ActionState.Stopped.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Restarting(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Restarting.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Restarting(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Restarting");
			eventTelemetry.Properties.Add("ActionState", ActionState.Restarting.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Terminated(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Terminated.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Terminated(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Terminated");
			eventTelemetry.Properties.Add("ActionState", ActionState.Terminated.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Crashed(string eventName, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry(eventName);
			eventTelemetry.Properties.Add("ActionState", ActionState.Crashed.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Crashed(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Crashed");
			eventTelemetry.Properties.Add("ActionState", ActionState.Crashed.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}


		/// <summary>
		/// The record-change events from here on use the verb as the event name and carry no
		/// ActionState. The EntityKind overloads write the enum member's name. Unlike Emit, the
		/// generic overloads write typeof(TEntity).Name rather than a Kind&lt;EntityKind&gt;()
		/// value.
		/// </summary>
		public void Created(EntityKind entityKind, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Created");
			eventTelemetry.Properties.Add("EntityKind", entityKind.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Created<TEntity>(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Created");
			// The generic argument decides the value: Created<Course>() for a class Course sends
			// EntityKind Course, while a generic type gives its arity-suffixed name, such as
			// List`1.
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Name);
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		/// <summary>
		/// Name is added only for entities that implement IHaveName. A null entity is skipped by
		/// the is test rather than throwing.
		/// </summary>
		public void Created<TEntity>(TEntity entity, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Created");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Name);
			if (entity is IHaveName)
				eventTelemetry.Properties.Add("Name", ((IHaveName)entity).Name);

			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Updated(EntityKind entityKind, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Updated");
			eventTelemetry.Properties.Add("EntityKind", entityKind.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Updated<TEntity>(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Updated");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Name);
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Updated<TEntity>(TEntity entity, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Updated");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Name);
			if (entity is IHaveName)
				eventTelemetry.Properties.Add("Name", ((IHaveName)entity).Name);

			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Deleted<TEntity>(params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Deleted");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Name);
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Deleted<TEntity>(TEntity entity, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Deleted");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Name);
			if (entity is IHaveName)
				eventTelemetry.Properties.Add("Name", ((IHaveName)entity).Name);

			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		/// <summary>
		/// Here the outcome is the event name, and the ActionState property holds
		/// entityAction.ToString(), not an ActionState member.
		/// </summary>
		public void Failed(EntityKind entityKind, EntityAction entityAction, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Failed");
			eventTelemetry.Properties.Add("EntityKind", entityKind.ToString());
			eventTelemetry.Properties.Add("ActionState", entityAction.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Succeeded(EntityKind entityKind, EntityAction entityAction, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Succeeded");
			eventTelemetry.Properties.Add("EntityKind", entityKind.ToString());
			eventTelemetry.Properties.Add("ActionState", entityAction.ToString());
			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		/// <summary>
		/// Same layout as the EntityKind overload, but the kind comes from Kind&lt;EntityKind&gt;()
		/// on the static type TEntity, and Name is added for IHaveName entities.
		/// </summary>
		public void Failed<TEntity>(TEntity entity, EntityAction entityAction, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Failed");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Kind<EntityKind>().ToString());
			eventTelemetry.Properties.Add("ActionState", entityAction.ToString());
			if (entity is IHaveName)
				eventTelemetry.Properties.Add("Name", ((IHaveName)entity).Name);

			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public void Succeeded<TEntity>(TEntity entity, EntityAction entityAction, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("Succeeded");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Kind<EntityKind>().ToString());
			eventTelemetry.Properties.Add("ActionState", entityAction.ToString());
			if (entity is IHaveName)
				eventTelemetry.Properties.Add("Name", ((IHaveName)entity).Name);

			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		/// <summary>
		/// Follows the Failed/Succeeded layout with TimedOut as the event name.
		/// </summary>
		public void TimedOut<TEntity>(TEntity entity, EntityAction entityAction, params (string Key, string Value)[] properties)
		{
			var eventTelemetry = new EventTelemetry("TimedOut");
			eventTelemetry.Properties.Add("EntityKind", typeof(TEntity).Kind<EntityKind>().ToString());
			eventTelemetry.Properties.Add("ActionState", entityAction.ToString());
			if (entity is IHaveName)
				eventTelemetry.Properties.Add("Name", ((IHaveName)entity).Name);

			foreach (var property in properties)
				eventTelemetry.Properties.Add(property.Key, property.Value);

			_telemetryClient.TrackEvent(eventTelemetry);
		}

		public async Task Flush(CancellationToken cancellationToken = default(CancellationToken))
		{
			// A token that can be cancelled is passed through unchanged. The default token cannot
			// be cancelled, so it is replaced by one that cancels after 5 seconds, which gives
			// Flush() with no argument a 5-second limit.
			using (var timeoutSource = cancellationToken.CanBeCanceled ? null : new CancellationTokenSource(TimeSpan.FromSeconds(5)))
				await _telemetryClient.FlushAsync(timeoutSource?.Token ?? cancellationToken);
		}

		/// <summary>
		/// The constructor runs this once with telemetry null; as an ITelemetryInitializer it can
		/// also be called with individual items. Being async void, it cannot be awaited, and its
		/// exceptions never reach the caller.
		/// </summary>
		public async void Initialize(Microsoft.ApplicationInsights.Channel.ITelemetry telemetry = null)
		{
			try
			{
				if (telemetry is RequestTelemetry)
					telemetry.Context.User.Id = ((RequestTelemetry)telemetry).Context.User.Id;

				// These values are captured once, here. RAM is the working set at that moment,
				// humanized by Humanizer (for example, 52428800 bytes becomes 50 MB), not a live
				// reading.
				_telemetryClient.Context.GlobalProperties.Add("BuildBranch", AssemblyHelper.BuildBranch);
				_telemetryClient.Context.GlobalProperties.Add("Lang", System.Globalization.CultureInfo.CurrentUICulture.Name);
				_telemetryClient.Context.GlobalProperties.Add("RAM", Environment.WorkingSet.Bytes().Humanize());

				// Device and user context apply client-wide, so every item reports this OS version
				// string and account name.
				_telemetryClient.Context.Device.OperatingSystem = Environment.OSVersion.VersionString;
				// The client-wide user id is the OS account name. RequestTelemetryMiddleware sets
				// the signed-in name separately on request items.
				_telemetryClient.Context.User.Id = Environment.UserName;
				// The public address lookup is the only awaited step, so this assignment happens
				// after the constructor has returned. If it or any earlier step throws, the empty
				// catch ends the method silently, and properties set before the failure stay in
				// place.
				_telemetryClient.Context.Location.Ip = await NetworkHelper.GetPublicIp();
			}
			catch { }

			return;
		}

		/// <summary>
		/// Shared by every method, so context and global properties written through it apply to
		/// every item it sends.
		/// </summary>
		private readonly TelemetryClient _telemetryClient;
	}
}
