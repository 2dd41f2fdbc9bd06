using System;
using System.Collections.Generic;
using System.Linq;
using ICanForceDisabled = VALNEVIK.Huxley.UI.API.Base.ICanForceDisabled;
using ICanForceHidden = VALNEVIK.Huxley.UI.API.Base.ICanForceHidden;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public class UACImplementation
	{
		#region Private Methods

		private static void DisableControls(IEnumerable<ICanForceDisabled> controls)
		{
			foreach (var control in controls)
			{
				control.ForceDisabled = true;
			}
		}

		private static void EnableControls(IEnumerable<ICanForceDisabled> controls)
		{
			foreach (var control in controls)
			{
				control.ForceDisabled = false;
			}
		}

		private static void HideControls(IEnumerable<ICanForceHidden> controls)
		{
			foreach (var control in controls)
			{
				control.ForceHidden = true;
			}
		}

		private static void ShowControls(IEnumerable<ICanForceHidden> controls)
		{
			foreach (var control in controls)
			{
				control.ForceHidden = false;
			}
		}

		#endregion

		/// <summary>
		/// Applies the DisableAndEnable function to each element based on it's entitlement mapping
		/// </summary>
		/// <typeparam name="TEntitlementKey"></typeparam>
		/// <param name="allControls"></param>
		/// <param name="entitlementMapping"></param>
		/// <param name="hasEntitlement"></param>
		public static void ApplyDisableAndEnable<TEntitlementKey>(IEnumerable<ICanForceDisabled> allControls,
		                                                          Dictionary<TEntitlementKey, ICanForceDisabled[]>
		                                                          	entitlementMapping, Predicate<TEntitlementKey> hasEntitlement)
		{
			// Enable-and-disable mode: unentitled controls are disabled and entitled ones are
			// explicitly re-enabled.
			Apply(allControls, entitlementMapping, hasEntitlement, true);
		}

		/// <summary>
		/// Applies the Disable function to each element based on it's entitlement mapping
		/// </summary>
		/// <typeparam name="TEntitlementKey"></typeparam>
		/// <param name="allControls"></param>
		/// <param name="entitlementMapping"></param>
		/// <param name="hasEntitlement"></param>
		public static void ApplyDisable<TEntitlementKey>(IEnumerable<ICanForceDisabled> allControls,
		                                                          Dictionary<TEntitlementKey, ICanForceDisabled[]>
		                                                          	entitlementMapping, Predicate<TEntitlementKey> hasEntitlement)
		{
			// Disable-only mode: entitled controls keep whatever ForceDisabled state they already
			// have.
			Apply(allControls, entitlementMapping, hasEntitlement, false);
		}


		/// <summary>
		/// Applies the DisableAndEnable function to each element based on it's entitlement mapping
		/// </summary>
		/// <typeparam name="TEntitlementKey"></typeparam>
		/// <param name="allControls"></param>
		/// <param name="entitlementMapping"></param>
		/// <param name="hasEntitlement"></param>
		/// <param name="enableControls"></param>
		private static void Apply<TEntitlementKey>(IEnumerable<ICanForceDisabled> allControls, Dictionary<TEntitlementKey, ICanForceDisabled[]> entitlementMapping, Predicate<TEntitlementKey> hasEntitlement, bool enableControls)
		{

			// Working from sets means a control listed under several keys is enabled if any one of
			// those keys is entitled.
			var disable = new HashSet<ICanForceDisabled>(allControls);

			var enable = new HashSet<ICanForceDisabled>();

			// Controls in the mapping but missing from allControls still end up enabled when their
			// key is entitled.
			foreach (var controlsToEnable in entitlementMapping.Where(entitlement => hasEntitlement(entitlement.Key)).Select(entitlement => entitlement.Value))
			{
				enable.UnionWith(controlsToEnable);
			}

			// Removing the enabled set first means no control is both disabled and enabled in one
			// pass; with an empty mapping every control is disabled.
			disable.ExceptWith(enable);

			DisableControls(disable);

			if (enableControls)
			{
				EnableControls(enable);
			}
		}

		/// <summary>
		/// Applies the HiddenAndVisible function to each element based on it's entitlement mapping
		/// </summary>
		/// <typeparam name="TEntitlementKey"></typeparam>
		/// <param name="allControls"></param>
		/// <param name="entitlementMapping"></param>
		/// <param name="hasEntitlement"></param>
		public static void ApplyHiddenAndVisible<TEntitlementKey>(IEnumerable<ICanForceHidden> allControls,
		                                                          Dictionary<TEntitlementKey, ICanForceHidden[]>
		                                                          	entitlementMapping, Predicate<TEntitlementKey> hasEntitlement)
		{
			// Same set logic as the disable overloads, applied to ForceHidden: unentitled controls
			// are hidden, entitled ones shown.
			Apply(allControls, entitlementMapping, hasEntitlement, true);
		}

		/// <summary>
		/// Applies the Hidden function to each element based on it's entitlement mapping
		/// </summary>
		/// <typeparam name="TEntitlementKey"></typeparam>
		/// <param name="allControls"></param>
		/// <param name="entitlementMapping"></param>
		/// <param name="hasEntitlement"></param>
		public static void ApplyHidden<TEntitlementKey>(IEnumerable<ICanForceHidden> allControls,
		                                                          Dictionary<TEntitlementKey, ICanForceHidden[]>
		                                                          	entitlementMapping, Predicate<TEntitlementKey> hasEntitlement)
		{
			// Hide-only mode: entitled controls keep their current ForceHidden state.
			Apply(allControls, entitlementMapping, hasEntitlement, false);
		}

		/// <summary>
		/// Applies the HiddenAndVisible function to each element based on it's entitlement mapping
		/// </summary>
		/// <typeparam name="TEntitlementKey"></typeparam>
		/// <param name="allControls"></param>
		/// <param name="entitlementMapping"></param>
		/// <param name="hasEntitlement"></param>
		/// <param name="showControls"></param>
		private static void Apply<TEntitlementKey>(IEnumerable<ICanForceHidden> allControls,
		                                                 Dictionary<TEntitlementKey, ICanForceHidden[]> entitlementMapping,
		                                                 Predicate<TEntitlementKey> hasEntitlement, bool showControls)
		{
			var hide = new HashSet<ICanForceHidden>(allControls);

			var show = new HashSet<ICanForceHidden>();

			foreach (var controlsToDisplay in entitlementMapping.Where(entitlement => hasEntitlement(entitlement.Key)).Select(entitlement => entitlement.Value))
			{
				show.UnionWith(controlsToDisplay);
			}

			// A control visible under any entitled key is never hidden, even when another of its
			// keys is unentitled.
			hide.ExceptWith(show);

			HideControls(hide);

			if (showControls)
			{
				ShowControls(show);
			}
		}


	}
}
