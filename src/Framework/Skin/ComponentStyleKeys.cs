/*
 * Two enums naming icon kinds and tag states; NotSet and None come first, so each is its enum's
 * default zero value.
 */
namespace VALNEVIK.Huxley.UI.Framework.Skin
{
	public enum IconType
	{
		NotSet,
		DrillDown,
		ChevronUp,
		ChevronDown,
		Print,
		SendTo,
		Jornal,
		Layout,
		Register,
		Attachments,
		Refresh,
		Help,
		Online,
		Spelling,
		Search
	}

	public enum TagType
	{
		None,
		New
	}
}
