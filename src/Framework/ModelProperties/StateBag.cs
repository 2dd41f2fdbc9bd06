using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.ModelProperties
{
    public class StateBag<TKey, TValue> : IStateBag<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _container;
        private readonly Func<TValue> _defaultValueCallback; // closure for default value

        /// <summary>
        /// The given dictionary is copied, so the bag never shares it with the caller.
        /// </summary>
        public StateBag(Func<TValue> defaultValueCallback = null, Dictionary<TKey, TValue> container = null)
        {
            _container = container != null ? new Dictionary<TKey, TValue>(container) : new Dictionary<TKey, TValue>();
            _defaultValueCallback = defaultValueCallback;
        }

        // This should be slightly more performant than iterating through the dictionary to generate it as its a hashed collection
        public Dictionary<TKey, TValue> Container
        {
            get
            {
                // Returns a copy; changes to it do not reach the bag.
                return new Dictionary<TKey, TValue>(_container);
            }
        }

        public void Clear()
        {
            _container.Clear();
        }

        public virtual TValue this[TKey name]
        {
            get
            {
                TValue result;
                if(_container.TryGetValue(name, out result))
                {
                    return result;
                }

                // fire Lambda for the default value
                // Check if we need a default value creation closure otherwise we return null
                if(_defaultValueCallback == null)
                {
                    // Without a callback a missing key returns default and nothing is stored, e.g.
                    // null for a list.
                    return default(TValue);
                }

                var defaultResult = _defaultValueCallback();
                // With a callback the created default is stored, so the next read returns the same
                // instance.
                _container.Add(name, defaultResult);

                return defaultResult;
            }

            set
            {
                if(_container.ContainsKey(name))
                {
                    _container[name] = value;
                }
                else
                {
                    _container.Add(name, value);
                }
            }
        }
    }
}
