/*
 * Resolves a resource key to text from Lang resources on the first read of Value. If no resource
 * is found it falls back to the humanized key, so FirstName becomes First name.
 */
using galneTra.Platform.Geo.Standard;
using Humanizer;
using System;

namespace galneTra.Platform.Standard.Constructs
{
    public sealed class LocalizabeString
    {
        private Lazy<string>? _propertyValue;

        public LocalizabeString() {}

        public LocalizabeString(string resourceKey)
        {
            _propertyValue = new Lazy<string>(()=> Lang.ResourceManager.GetString(resourceKey) ?? resourceKey.Humanize());
        }

        public string Value
        {
            // If no key was ever set, Value returns null, and setting Value stores a key, not
            // text.
            get => _propertyValue?.Value!;
            set => _propertyValue = new Lazy<string>(() => Lang.ResourceManager.GetString(value) ?? value.Humanize());
        }
    }
}
