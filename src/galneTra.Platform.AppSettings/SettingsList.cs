/*
 * Holds every activated setting instance so that reloads can rebind them.
 */
using System.Runtime.CompilerServices;

namespace galneTra.Platform.AppSettings;

internal class SettingsList : List<object>
{ }
