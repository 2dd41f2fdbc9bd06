using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    ///     Extension methods for <see cref="IBehaviorFactory" />
    /// </summary>
    public static class HuxleyFactoryBehaviorExtensions
    {
        /// <summary>
        /// Finds the right behavior to use for a given component. 
        /// If not found, this returns null
        /// </summary>
        /// <param name="factory">the factory itself</param>
        /// <param name="component">the component to examine type of. e.g. GridView</param>
        /// <returns>the behavior object. The caller must call this method on connect (not contructor) to activate behavior.</returns>
        public static IConnector CreateBehaviorType(this IBehaviorFactory factory, Component component)
        {
            // Null returns null rather than throwing.
            if (component == null)
            {
                return default;
            }
            
            // Uses the runtime type, so a control held as Component still finds the behaviour for
            // its concrete class.
            return factory.CreateBehavior(component.GetType(), component);
        }
    }
}
