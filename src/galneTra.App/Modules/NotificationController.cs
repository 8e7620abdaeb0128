/*
 * Rebinds the Communication library's notification controller in this namespace and passes its
 * factory straight through.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.App.Modules;

public class NotificationController(Factory factory) : galneTra.Communication.Notifications.NotificationController(factory);
