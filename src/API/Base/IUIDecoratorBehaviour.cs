using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Defines the required behaviour of strategies used to handle decoration behaviour
    /// </summary>
    public interface IUIDecoratorBehaviour
    {
        string Name { get; }

        /// <summary>
        /// Called before the decorated site runs; siteDepth gives the nesting depth of the call.
        /// </summary>
        void BeforeSiteInvoke(Type owningType, string siteName, int siteDepth);
        void AfterSiteInvoke(Type owningType, string siteName, int siteDepth);
        /// <summary>
        /// Returns a separate behaviour instance, so state kept for one decorated site is not
        /// shared with another.
        /// </summary>
        IUIDecoratorBehaviour Clone();
    }
}
