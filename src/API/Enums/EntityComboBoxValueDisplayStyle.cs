/*
 * How an entity combo box shows its value; CodeAndName is zero, so it is the default.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum EntityComboBoxValueDisplayStyle
    {
        CodeAndName, // -- base view
        CodeOnly,
        NameOnly
    }
}
