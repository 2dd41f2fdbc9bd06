/*
 * Contract for something that applies a skin and carries an Active switch.
 */
namespace VALNEVIK.Huxley.UI.Framework.Skin
{
	public interface ISkinSwitcher
	{
		bool Active { get; set; }

		void ApplySkin();
	}
}
