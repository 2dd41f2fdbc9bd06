using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Designer component that skins a form: Initialise attaches the behaviour the factory finds
    /// for each of the form's controls, EnableStyling turns the skin on for the form's screen.
    /// </summary>
    public class SkinStyleManager : Component
    {
        private readonly List<IConnector> _connectors = new List<IConnector>();

        public SkinStyleManager()
        {
        }

        public SkinStyleManager(IContainer container)
        {
            container.Add(this);
        }

        public void Initialise(Form form)
        {
            Attach(form);
        }

        public void EnableStyling(Form form)
        {
            SkinConfiguration.Instance.ScreenOn(form.GetType());
        }

        private void Attach(Control control)
        {
            var connector = HuxleyBehaviorFactory.Instance.CreateBehaviorType(control);
            if (connector != null)
            {
                _connectors.Add(connector);
            }

            foreach (Control child in control.Controls)
            {
                Attach(child);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _connectors.ForEach(connector => connector.Dispose());
                _connectors.Clear();
            }

            base.Dispose(disposing);
        }
    }
}
