/*
 * Lets Id travel as plain text through three paths: a TypeConverter for descriptor-based
 * conversion and binding, a System.Text.Json converter and a Newtonsoft.Json converter. All three
 * rely on Id's conversions to and from string, so changing those changes every path at once.
 */
using galneTra.Platform.Standard.Extensions;
using System.ComponentModel;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Indentifier
{
    public class IdConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            try
            {
                // Only a non-empty string becomes an Id; anything else goes to the base converter,
                // and any exception, including the base rejecting the value, yields null instead
                // of propagating.
                return value is string _value && !_value.IsEmpty() ? new Id(_value) :
                    base.ConvertFrom(context, culture, value);
            }
            catch
            {
                return null;
            }
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            try
            {
                // Uses Id's string conversion for string targets; other target types fall to the
                // base, with failures again turned into null.
                return value is Id id && destinationType == typeof(string) ? (string)id :
                    base.ConvertTo(context, culture, value, destinationType);
            }
            catch
            {
                return null;
            }
        }
    }

    public class IdSerializer : JsonConverter<Id>
    {
        public override Id Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString throws InvalidOperationException when the token is not a string or null,
            // such as a JSON number.
            return (Id)reader.GetString();
        }

        public override void Write(Utf8JsonWriter writer, Id value, JsonSerializerOptions options)
        {
            writer.WriteStringValue((string)value);
        }
    }

    public class NewtonsoftIdConverter : Newtonsoft.Json.JsonConverter<Id>
    {
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, Id value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue((string)value);
        }

        public override Id ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, Id existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            return (Id)(string)reader.Value;
        }
    }
}
