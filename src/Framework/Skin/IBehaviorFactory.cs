/*
 * Creates behaviour connectors for components, with the component type given generically or as a
 * Type, and optionally the behaviour type too; every overload returns an IConnector.
 */
using System;
 using System.ComponentModel ;
 using VALNEVIK.Huxley.UI.Framework.StyleBehavior ;

 namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public interface IBehaviorFactory
    {
        IConnector CreateBehavior<TComponent>(TComponent control) where TComponent : Component;
        IConnector CreateBehavior(Type componentType, Component component);
        /// <summary>
        /// The behaviour type must implement IComponentBehavior for the same component type.
        /// </summary>
        IConnector CreateBehavior<TComponent, TBehavior>(TComponent component) where TComponent : Component where TBehavior : IComponentBehavior<TComponent>;
        IConnector CreateBehavior(Type behaviorType, Type componentType, Component component);
    }
}
