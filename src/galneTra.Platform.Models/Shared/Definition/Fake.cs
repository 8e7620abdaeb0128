/*
 * Produces fake instances through Bogus with the English locale: Fake resolves an IFake<T>
 * generator from the factory and streams what it makes, and Fake<TFake> subclasses supply the
 * Bogus rules and yield items until a count is reached or cancellation is requested.
 */
using galneTra.Platform.Standard.Constructs.Types;
using System;
using System.Collections.Generic;

namespace galneTra.Platform.Models.Shared.Definition {
    public class Fake : Bogus.Faker {
        private Factory factory;
        public Fake(Factory factory) : base("en") {
            this.factory = factory;
        }
        public virtual Bogus.Randomizer Random => base.Random;
        /// <summary>
        /// Asks for int.MaxValue items, so the lazy sequence runs until the caller stops
        /// enumerating or the token is cancelled.
        /// </summary>
        public virtual IEnumerable<T> Of<T>(CancellationToken token) where T : class =>
            factory.New<IFake<T>>().Generates(int.MaxValue, token);

        public virtual T Of<T>() where T : class =>
            Of<T>(CancellationToken.None).First();
        
        /// <summary>
        /// The callback runs on each item just before it is yielded, and only for items the caller
        /// actually enumerates, since the iterator is lazy.
        /// </summary>
        public virtual IEnumerable<T> Of<T>(Action<T> onGenerated, CancellationToken token) where T : class {
            foreach (var item in Of<T>(token)) {
                onGenerated(item);
                yield return item;
            }
        }
        public virtual T Of<T>(Action<T> onGenerated) where T : class =>
            Of(onGenerated, CancellationToken.None).First();

        public virtual string AlphaNumeric(int size = 8) => base.Random.AlphaNumeric(size);
        public virtual int Int(int min, int max) => base.Random.Int(min, max);
    }
    public abstract class Fake<TFake> : Bogus.Faker<TFake>, IFake<TFake> where TFake : class {
        public IEnumerable<TFake> Generates(int count = 1, CancellationToken token = default) {
            // The loop runs until count items are yielded or cancellation.
            for (var i = 0; i < count && !token.IsCancellationRequested; i++) {
                yield return Generate();
            }
        }
        public new TFake Generate() => base.Generate(default);
    }
}
