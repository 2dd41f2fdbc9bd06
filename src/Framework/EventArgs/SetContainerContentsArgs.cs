using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.EventArgs
{
    /// <summary>
    /// Carries the container from child to parent and the parent's validation results back to the
    /// child.
    /// </summary>
    public class SetContainerContentsArgs : IUISetContainerContextsArgs
    {
        /// <summary>
        /// Created once and never replaced, so callers add to this list rather than assigning a new
        /// one.
        /// </summary>
        private readonly List<IUIValidationResult> _validationResults = new List<IUIValidationResult>();

        public SetContainerContentsArgs(IObjectContainer container)
        {
            Container = container;
        }

        public IObjectContainer Container { get; set; } // For sending data from child to parent

        // This will contain the consolidated validation result of the parent as well.
        // Parent will populate this and send it back to the child
        public List<IUIValidationResult> ValidationResults
        {
            get { return _validationResults; }
        }
    }
}
