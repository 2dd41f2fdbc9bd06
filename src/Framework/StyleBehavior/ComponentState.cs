/*
 * Snapshots chosen values of a component so they can be written back later. Store captures a
 * getter, a setter and the value read at that moment, and Update replaces a saved value.
 * Enumeration yields records in Store order, which a restoring caller replays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    public class ComponentState<TComponent> : IEnumerable<ComponentValue<TComponent>>
    {
        private readonly TComponent _component;
        private readonly List<ComponentValue<TComponent>> _records;

        public ComponentState(TComponent component)
        {
            _component = component;
            _records = new List<ComponentValue<TComponent>>();
        }

        public ComponentState<TComponent> Store<TResult>(Func<TComponent, TResult> backup, Action<TComponent, TResult> restore)
        {
            // Getter and setter are wrapped to work on object, so Value is boxed and cast back to
            // TResult when set. The snapshot is taken now, not when restored.
            _records.Add(new ComponentValue<TComponent>
            {
                Get = c => backup(c),
                Set = (c, v) => restore(c, (TResult)v),
                Value = backup(_component)
            });

            return this;
        }

        /// <summary>
        /// Finds the record whose getter reads the same current value as backup and replaces its
        /// saved value; with several such records the first is taken.
        /// </summary>
        public ComponentState<TComponent> Update<TResult>(Func<TComponent, TResult> backup, TResult value)
        {
            var currentValue = backup(_component);
            // Records are matched by the value their getter reads, not by the getter passed in.
            // For example, with two stored properties both currently 0, asking for either updates
            // the first. When no getter reads that value, nothing changes.
            var record = _records.FirstOrDefault(x => Equals(currentValue, x.Get(_component)));
            if (record != null)
            {
                record.Value = value;
            }
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ComponentValue<TComponent>> GetEnumerator()
        {
            return _records.GetEnumerator();
        }
    }

    public class ComponentValue<TComponent>
    {
        public Func<TComponent, object> Get { get; set; }

        public Action<TComponent, object> Set { get; set; }

        public object Value { get; set; }
    }
}
