/*
 * Holds four independent notification switches as plain auto-properties, not routed through the
 * base Model's Get and Set calls the way ChatModel's fields are.
 */
using galneTra.Platform.Standard.Models;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms
{
    public record UpdateNotificationPreferenceForm : Model
    {
        public bool DoNotDisturb { get; set; }

        public bool Silent { get; set; }

        public bool Vibrate { get; set; }

        public bool Flash { get; set; }
    }

}
