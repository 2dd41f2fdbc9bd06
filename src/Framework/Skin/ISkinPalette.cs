/*
 * Read-only set of named colors for skinned drawing, grouped into neutral, brand, danger, warning,
 * info and success families graded from weakest to strongest.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
	public interface ISkinPalette
	{
		Color Transparent { get; }
		Color Black { get; }
		Color White { get; }
		/// <summary>
		/// Disabled variants exist only for NeutralStrongest and BrandStrong; no other color here
		/// has a disabled counterpart.
		/// </summary>
		Color NeutralStrongest { get; }
		Color NeutralStrongestDisabled { get; }
		Color NeutralWeak { get; }
		Color BrandStrong { get; }
		Color BrandStrongDisabled { get; }
		Color BrandStronger { get; }
		Color BrandWeaker { get; }
		Color BrandStrongTransparency { get; }
		Color NeutralWeakest { get; }
		Color NeutralWeakestAlt { get; }
		Color NeutralWeaker { get; }
		Color NeutralBase { get; }
		Color NeutralStronger { get; }
		Color NeutralStrong { get; }
		Color DangerStrongest { get; }
		Color DangerStronger { get; }
		Color DangerStrong { get; }
		Color DangerBase { get; }
		Color DangerWeaker { get; }
		Color DangerWeakest { get; }
		Color WarningStrongest { get; }
		Color WarningStronger { get; }
		Color WarningStrong { get; }
		Color WarningBase { get; }
		Color WarningWeaker { get; }
		Color WarningWeakest { get; }
		Color InfoStrongest { get; }
		Color InfoStronger { get; }
		Color InfoStrong { get; }
		Color InfoBase { get; }
		Color InfoWeaker { get; }
		Color InfoWeakest { get; }
		/// <summary>
		/// The success family has just this one member, while danger, warning and info each have
		/// six steps from weakest to strongest.
		/// </summary>
		Color SuccessWeakest { get; }
	}
}
