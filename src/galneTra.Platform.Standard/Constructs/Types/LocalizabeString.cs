/*
 * Holds a resource key whose text is looked up through Lang.ResourceManager only when Value is
 * first read, falling back to the key run through Humanizer when no resource exists.
 */
using Humanizer;
using System;

namespace galneTra.Platform.Standard.Constructs.Types
{
    public sealed class LocalizabeString
    {
        private Lazy<string?>? _propertyValue;

        public LocalizabeString()
        {
        }

        public LocalizabeString(string resourceKey)
        {
            _propertyValue = new Lazy<string?>(() => Lang.ResourceManager.GetString(resourceKey) ?? resourceKey.Humanize());
        }

        public string? Value
        {
            get
            {
                return _propertyValue?.Value;
            }
            set
            {
                // Setting null makes Value return null.
                _propertyValue = new Lazy<string?>(() => value != null ? Lang.ResourceManager.GetString(value) ?? value.Humanize() : null);
            }
        }
    }
}
