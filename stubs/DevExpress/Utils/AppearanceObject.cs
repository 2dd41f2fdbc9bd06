// Stand-in for DevExpress.Utils appearance types (DevExpress WinForms, not on a public registry):
// only the members the library sets on a LabelControl's Appearance.
namespace DevExpress.Utils
{
    public enum WordWrap
    {
        Default,
        NoWrap,
        Wrap
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();
    }
}
