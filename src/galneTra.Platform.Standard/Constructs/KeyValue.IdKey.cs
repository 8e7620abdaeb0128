/*
 * A key-value record whose key is an Id, with tuple conversions in both directions and
 * deconstruction, so var (key, value) = pair and (id, value) literals both work.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using System.Text;

namespace galneTra.Platform.Standard.Constructs
{
    /// <summary>
    /// Represent a <see cref="Id"/>-<typeparamref name="TValue"/> key-value pair.
    /// </summary>
    /// <typeparam name="TValue">Type of data for the value being used for this key-value pair.</typeparam>
    public record KeyValue<TValue>
    {
        public KeyValue() { }

        /// <summary>
        /// Stores both arguments as given without checks, so a default Id key is accepted.
        /// </summary>
        public KeyValue(Id key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public Id Key { get; set; }

        public TValue Value { get; set; }

        public static implicit operator KeyValue<TValue>((Id Key, TValue Value) tuple)
            => new(tuple.Key, tuple.Value);

        public static implicit operator(Id Key, TValue Value) (KeyValue<TValue> keyValue)
            => (keyValue.Key, keyValue.Value);

        /// <summary>
        /// Lets positional patterns and foreach (var (k, v) in list) work on this non-positional
        /// record.
        /// </summary>
        public void Deconstruct(out Id key, out TValue value)
        {
            key = Key;
            value = Value;
        }


        public override string ToString()
        {
            StringBuilder stringBuilder = new();
            _ = stringBuilder.Append("KeyValue");
            _ = stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                _ = stringBuilder.Append(' ');
            }

            _ = stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returning true makes ToString add a space before the closing brace, so a value of 5 ends
        /// the text with Value = 5 }.
        /// </summary>
        protected virtual bool PrintMembers(StringBuilder builder)
        {
            _ = builder.Append("Key = ");
            _ = builder.Append(Key.ToString());
            _ = builder.Append(", Value = ");
            _ = builder.Append(Value);
            return true;
        }
    }
}
