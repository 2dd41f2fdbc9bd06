/*
 * Looks up hover help for a field on a form, loading each form's help XML from a resource table on
 * first use and caching the parsed table. A lookup checks the form's own table first, then the
 * shared "General" table. All cache access runs under one lock taken in GetHoverHelp.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Resources;
using System.Xml.Linq;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    using Exception = System.Exception;
	public static class HoverHelpManager
	{
		private static bool _showHoverHelp = true;

		/// <summary>
		/// Keyed by document identifier; each value maps a field id to its entry. Only read or
		/// written while Mutex is held.
		/// </summary>
		private static readonly IDictionary<string, IDictionary<string, HoverHelpEntry>> HelpTables =
			new Dictionary<string, IDictionary<string, HoverHelpEntry>>();

		private static readonly object Mutex = new object();
		private static ResourceManager _hoverHelpResourceManager;

		public static bool ShowHoverHelp
		{
			get { return _showHoverHelp; }
			set { _showHoverHelp = value; }
		}

		public static HoverHelpEntry GetHoverHelp(string formId, string fieldId, string countryTag, string editionTag)
		{
			lock (Mutex)
			{
				var formHelp = GetFormHoverHelp(formId, countryTag, editionTag);
				// Form-specific entries take precedence over General entries with the same field
				// id.
				if (formHelp.ContainsKey(fieldId))
					return formHelp[fieldId];

				var generalHelp = GetGeneralHoverHelp(countryTag, editionTag);
				return generalHelp.ContainsKey(fieldId) ? generalHelp[fieldId] : null;
			}
		}

		private static ResourceManager GetCaseInsensitiveResourceManager()
		{
			if (_hoverHelpResourceManager == null)
			{
				_hoverHelpResourceManager = UI.Resources.HoverHelp.ResourceManager;
				// IgnoreCase is set once on the shared manager, so resource names match regardless
				// of case.
				_hoverHelpResourceManager.IgnoreCase = true;
			}

			return _hoverHelpResourceManager;
		}

		private static XDocument LoadHelpDocument(string identifier)
		{
			try
			{
				var manager = GetCaseInsensitiveResourceManager();
				var documentData = manager.GetString(identifier);

				// A missing resource gives null, the same result as a parse failure caught below.
				return documentData == null ? null : XDocument.Parse(documentData);
			}
			catch (Exception)
			{
				// failed to fetch xml
				return null;
			}
		}

		private static IDictionary<string, HoverHelpEntry> GetGeneralHoverHelp(string countryTag, string editionTag)
		{
			const string formId = "General";
			return GetFormHoverHelp(formId, countryTag, editionTag);
		}

		private static IDictionary<string, HoverHelpEntry> GetFormHoverHelp(string formId, string countryTag, string editionTag)
		{
			var identifier = GetDocumentIdentifier(formId);
			// The cache is keyed by identifier only, so the country and edition tags of the first
			// request decide the table that every later request gets.
			if (!HelpTables.ContainsKey(identifier))
			{
				var document = LoadHelpDocument(identifier);
					
				//look for tags for a particular country, no need to import the full exhaustive list
				var helpParser = new HelpDocumentParser(formId, countryTag, editionTag);
				
				HelpTables[identifier] = helpParser.Read(document);
			}

			return HelpTables[identifier];
		}

		private static string GetDocumentIdentifier(string formId)
		{
			// For example, form id "General" gives "Window_General".
			return "Window_" + formId;
		}
	}
}
