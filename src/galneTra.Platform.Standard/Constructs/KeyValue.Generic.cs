/*
 * A mutable key-value record carrying an Id. It has implicit conversions to and from a named tuple
 * and to KeyValuePair, plus deconstruction, so it can be built from (key, value) literals and
 * passed to dictionary APIs.
 */
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using System.Collections.Generic;
using System.Text;

namespace galneTra.Platform.Standard.Constructs
{
    /// <summary>
    /// Represent a <typeparamref name="TKey"/>-<typeparamref name="TValue"/> key-value pair with default identifier.
    /// </summary>
    /// <typeparam name="TKey">Type of data for the key being used for this key-value pair.</typeparam>
    /// <typeparam name="TValue">Type of data for the value being used for this key-value pair.</typeparam>
    public record KeyValue<TKey,TValue>: IHaveId<Id>
    {
        /// <summary>
        /// Leaves Id, Key and Value at their defaults, and because the properties are settable,
        /// object initializers can fill them later.
        /// </summary>
        public KeyValue() { }

        public KeyValue(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Neither constructor nor the tuple conversion sets this, and record equality includes it,
        /// so pairs with equal keys and values but different Ids compare unequal.
        /// </summary>
        public Id Id { get; set; }

        public TKey Key { get; set; }

        public TValue Value { get; set; }

        public static implicit operator KeyValue<TKey,TValue>((TKey Key, TValue Value) tuple)
            => new(tuple.Key, tuple.Value);

        public static implicit operator (TKey Key, TValue Value)(KeyValue<TKey,TValue> keyValue)
            => (keyValue.Key, keyValue.Value);

        /// <summary>
        /// Only Key and Value carry over, and Id is dropped.
        /// </summary>
        public static implicit operator KeyValuePair<TKey,TValue>(KeyValue<TKey,TValue> keyValue)
        => (new KeyValuePair<TKey, TValue>(keyValue.Key,keyValue.Value));

        public void Deconstruct(out TKey key, out TValue value)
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
        /// This is virtual so derived records can append their own members, and returning true
        /// tells ToString to put a space before the closing brace. For example, key "a" with value
        /// 1 ends the text with Key = a, Value = 1 }.
        /// </summary>
        protected virtual bool PrintMembers(StringBuilder builder)
        {
            _ = builder.Append("Id = ");
            _ = builder.Append(Id.ToString());
            _ = builder.Append(", Key = ");
            _ = builder.Append(Key);
            _ = builder.Append(", Value = ");
            _ = builder.Append(Value);
            return true;
        }
    }
}
