/*
 * Notification update form with no fields of its own, registered for AutoMapper mapping from
 * NotificationEmbeddable.
 */
using AutoMapper;

namespace galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;

[AutoMap(typeof(Models.Shared.Preferences.Embeddables.NotificationEmbeddable))]
public record UpdateNotificationPreferenceForm 
	: galneTra.Platform.Standard.Models.Model
{}
