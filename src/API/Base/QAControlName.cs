/*
 * Kinds of UI control, each numbered explicitly, from Unknown at zero up to BarButtonItem at 25.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public enum QAControlName
    {
        Unknown = 0,
        Button = 1,
        EditBox = 2,
        Spinner = 3,
        CheckBox = 4,
        ComboBox = 5,
        Label = 6,
        MenuBar = 7,
        TabControl = 8,
        Form = 9,
        Grid = 10,
        TextBox = 11,
        RadioButton = 12,
        LinkLabel = 13,
        Decompose = 14,
        PictureBox = 15,
        ListBox = 16,
        GroupBox = 17,
        TabForm = 18,
        TreeView = 19,
        EntityComboBox = 20,
        ImageListBox = 21,
        ComboBoxEdit = 22,
        ImageComboBoxEdit = 23,
        RadioGroup = 24,
        /// <summary>
        /// Values run from 0 to 25 with no gaps and are set by hand, so any new kind needs an
        /// unused number.
        /// </summary>
        BarButtonItem = 25
    }
}
