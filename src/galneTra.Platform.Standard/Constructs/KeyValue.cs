/*
 * A string key with an int value that also carries read and write flags, with record printing
 * extended to show them.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using System;
using System.Text;

namespace galneTra.Platform.Standard.Constructs
{
    /// <summary>
    /// Represent a string->int key-value pair.
    /// </summary>
    public record KeyValue : KeyValue<string, int>, IPermission, IDisposable
    {
        public KeyValue() { }

        public KeyValue(string key, int value) : base(key, value)
        {
        }

        public EntityAction Action { get; set; }

        public bool CanRead { get; set; }

        public bool CanWrite { get; set; }

        public void Dispose()
        {
        }

        /// <summary>
        /// Mirrors the record-generated format, so the output reads like KeyValue { Id = ..., Key =
        /// Admin, Value = 3, CanRead = True, CanWrite = False }.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new();
            _  = stringBuilder.Append("KeyValue");
            _  = stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
                _ = stringBuilder.Append(' ');

            _ = stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // The base members come first and are joined to the flags by a comma, so the flags
            // always trail them.
            if (base.PrintMembers(builder))
                _ = builder.Append(", ");

            _ = builder.Append("CanRead = ");
            _ = builder.Append(CanRead);
            _ = builder.Append(", CanWrite = ");
            _ = builder.Append(CanWrite);
            return true;
        }
    }
}
