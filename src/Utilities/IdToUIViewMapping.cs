/*
 * Translates between integer entity IDs and UIViewType values through one static table, filled
 * once by the static constructor on first use of the class. Lookups in either direction fall back
 * to a sentinel, UIViewType.NotSet or int.MinValue, when the value is not in the table.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Mapping for the old entity IDs to the new UIViewType
    /// </summary>
    public static class IdToUIViewMapping
    {
        private static Dictionary<int, UIViewType> _idToUIViewMapping;

        static IdToUIViewMapping()
        {
            _idToUIViewMapping = new Dictionary<int, UIViewType>();
            PopulateIDToUIViewMappingDictionary();
        }

        private static void PopulateIDToUIViewMappingDictionary()
        {            
            // Add throws on a repeated key, which would fail the static constructor and make the
            // whole class unusable, so each ID must appear once.
            _idToUIViewMapping.Add(19, UIViewType.BuyingCreditNoteLine);
            _idToUIViewMapping.Add(8, UIViewType.SellingReceiptLine);
            _idToUIViewMapping.Add(9, UIViewType.SellingInvoiceLine);
            _idToUIViewMapping.Add(22, UIViewType.BuyingReceiptLine);
            _idToUIViewMapping.Add(23, UIViewType.BuyingInvoiceLine);
            _idToUIViewMapping.Add(30, UIViewType.BuyingInvoice);
            _idToUIViewMapping.Add(31, UIViewType.SellingInvoice);
            _idToUIViewMapping.Add(32, UIViewType.BuyingReceipt);
            _idToUIViewMapping.Add(33, UIViewType.BuyingCreditNote);
            _idToUIViewMapping.Add(206, UIViewType.InventoryItemLinePurchase);
            _idToUIViewMapping.Add(185, UIViewType.InventoryItemLineAdjustment);
            _idToUIViewMapping.Add(149, UIViewType.InventoryItemLineSales);
            _idToUIViewMapping.Add(98, UIViewType.SellingCreditNoteLine);
        }

        public static UIViewType GetUIViewTypeForId(int id)
        {
            if (_idToUIViewMapping.ContainsKey(id))
            {
                return _idToUIViewMapping[id];
            }
            else
                return UIViewType.NotSet;
        }

        public static int GetIdForUIViewType(UIViewType uiViewType)
        {
            if (_idToUIViewMapping.ContainsValue(uiViewType))
            {
                // The reverse lookup scans every entry; if a view type were mapped twice, the
                // first in enumeration order would win. Each type here appears once.
                return (from y in _idToUIViewMapping
                        where y.Value == uiViewType
                        select y.Key).FirstOrDefault();
            }
            else
                return int.MinValue;
        }
    }
}
