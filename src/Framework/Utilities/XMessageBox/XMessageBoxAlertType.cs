using System;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
	/// <summary>
	/// Type of alert the user is being informed of
	/// </summary>
	public enum XMessageBoxAlertType
	{
		/// <summary>
		/// The alert is informing the user
		/// </summary>
		Information,

		/// <summary>
		/// The alert is an error
		/// </summary>
		Error,

		/// <summary>
		/// The alert is asking a question of the user
		/// </summary>
		Question
	}
}
