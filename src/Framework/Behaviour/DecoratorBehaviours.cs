/*
 * Process-wide registry of decorator behaviours keyed by name. Every caller shares the one static
 * concurrent dictionary.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Behaviour
{
    public class DecoratorBehaviours
    {
        public static readonly ConcurrentDictionary<string, IUIDecoratorBehaviour> _decoratorBehaviours = new ConcurrentDictionary<string, IUIDecoratorBehaviour>();

        public static void AddBehaviour(string name, IUIDecoratorBehaviour behaviour)
        {
            // GetOrAdd keeps the first behaviour registered under a name. A later call with the
            // same name is ignored without any signal.
            _decoratorBehaviours.GetOrAdd(name, behaviour);
        }

        public static IUIDecoratorBehaviour GetBehaviour(string name)
        {
            IUIDecoratorBehaviour behaviour;

            // An unregistered name returns null rather than throwing.
            return _decoratorBehaviours.TryGetValue(name, out behaviour) ? behaviour : null;
        }
    }
}
