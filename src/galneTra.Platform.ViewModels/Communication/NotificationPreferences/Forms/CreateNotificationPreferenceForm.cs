/*
 * Create form reusing the update form's four notification switches unchanged.
 */
namespace galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms
{
   public record CreateNotificationPreferenceForm:UpdateNotificationPreferenceForm
    {
    }
    
}
