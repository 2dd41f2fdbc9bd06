/*
 * Collects styling rules as predicate and action pairs through chained When, Always and Once
 * calls, then runs every rule whose predicate matches a component, in the order the rules were
 * added. The one-argument overloads are wrapped to ignore the extra argument, so all rules share
 * one list and both Apply methods can run them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    ///     Checks an object meets certain conditions to style.
    /// </summary>
    /// <typeparam name="TComponent">The object that the styling implements.</typeparam>
    public class StyleDescriptor<TComponent> : IStyleDescriptor<TComponent> where TComponent : Component
    {
        /// <summary>
        /// Holds at most one callback, because a second Once call replaces the first.
        /// </summary>
        protected Action<TComponent> _onceCallback;

        protected readonly List<(Func<TComponent, object, bool> predicate, Action<TComponent, object> selector)>
            _rules;

        public StyleDescriptor()
        {
            _rules =
                new List<(Func<TComponent, object, bool> predicate, Action<TComponent, object> selector)>();
        }

        public StyleDescriptor<TComponent> When(Func<TComponent, bool> predicate, Action<TComponent> selector)
        {
            _rules.Add((
                (component, _) => predicate(component),
                (component, _) => selector(component)
            ));
            return this;
        }

        public StyleDescriptor<TComponent> Always(Action<TComponent> selector)
        {
            _rules.Add((
                (component, _) => true,
                (component, _) => selector(component)
            ));
            return this;
        }

        public StyleDescriptor<TComponent> When(Func<TComponent, object, bool> predicate, Action<TComponent, object> selector)
        {
            _rules.Add((predicate, selector));
            return this;
        }

        public StyleDescriptor<TComponent> Once(Action<TComponent> selector)
        {
            _onceCallback = selector;
            return this;
        }

        #region Implementation of IStyleDescriptor<in TComponent>

        public virtual void Apply(TComponent component, bool firstTime)
        {
            if (firstTime)
            {
                // The Once callback runs before any rule, and only on the first application.
                _onceCallback?.Invoke(component);
            }

            // The query is lazy: Any evaluates predicates up to the first match and the foreach
            // evaluates them all again, so a predicate may run twice per Apply, and each one sees
            // the component as the earlier selectors left it.
            var rules = _rules.Where(x => x.predicate(component, null));
            if (!rules.Any())
            {
                return;
            }

            foreach (var (_, selector) in rules)
            {
                selector(component, null);
            }
        }

        /// <summary>
        /// Unlike the firstTime overload, this never runs the Once callback, and the argument
        /// reaches both the predicate and the selector.
        /// </summary>
        public virtual void Apply(TComponent component, object argument)
        {
            var rules = _rules.Where(x => x.predicate(component, argument));
            if (!rules.Any())
            {
                return;
            }

            foreach (var (_, selector) in rules)
            {
                selector(component, argument);
            }
        }

        #endregion
    }
}
