/*
 * Builds plain-text display addresses. One function lays out a street-address object line by line.
 * An IUIContext extension puts a card's display name above the address whose index matches,
 * looking the card up in the context cache, refreshing it once if it is missing, and reusing the
 * first function for the address block.
 */
using System.Linq;
using System.Text;

using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public static class AddressFormatter
    {
        /// <summary>
        /// Null or empty parts are skipped without leaving a blank line. Street "1 Main St", City
        /// "Springfield", State "IL", PostalCode "62701" and no Country give "1 Main St", a
        /// newline, then "Springfield  IL  62701". Only State and PostalCode give "IL  62701". A
        /// Country goes on its own line, and the result then ends in a newline.
        /// </summary>
        public static string ConvertIAddressToString(IStreetAddress address)
        {
            var cityCommaNeeded = false;
            var stateCommaNeeded = false;
            var addressString = new StringBuilder();

            if (!string.IsNullOrEmpty(address.Street))
                addressString.AppendLine(address.Street);

            if (!string.IsNullOrEmpty(address.City))
            {
                addressString.Append(address.City);
                cityCommaNeeded = true;
            }

            if (!string.IsNullOrEmpty(address.State))
            {
                // The flags only record whether something already sits on the line. The separator
                // added after it is two spaces.
                if (cityCommaNeeded)
                    addressString.Append("  " + address.State);
                else
                {
                    addressString.Append(address.State);
                    stateCommaNeeded = true;
                }
            }
            
            if (!string.IsNullOrEmpty(address.PostalCode))
            {
                if (stateCommaNeeded || cityCommaNeeded)
                    addressString.Append("  " + address.PostalCode);
                else
                    addressString.Append(address.PostalCode);
            }

            if (!string.IsNullOrEmpty(address.Country))
            {
                addressString.AppendLine("");
                addressString.AppendLine(address.Country);
            }

            return addressString.ToString();
        }

        public static string GetCardFullAddressByIndex(this IUIContext context, int cardId, int addressIndex)
        {
            ICardLookup card;

            // A miss refreshes the card-address and card sets once and retries. A second miss
            // throws DataNoLongerValid.
            if (!context.TryGetLookupObject(cardId, out card))
            {
                context.RefreshCache(SetType.CardAddresses, SetType.Cards);

                if (!context.TryGetLookupObject(cardId, out card))
                {
                    throw new HuxleyUIException(UIExceptionCode.DataNoLongerValid);
                }
            }

            var addressDisplay = new StringBuilder();

            if (card.IsIndividual)
            {
                var cardName = string.IsNullOrEmpty(card.Name2) ? card.Name : card.Name2 + " " + card.Name;
                addressDisplay.Append(cardName);
            }
            else
            {
                addressDisplay.Append(card.CompanyName);
            }

            ICardAddressLookup cardAddress;

            if (context.TryGetLookupObjectWithRefresh(cardId, out cardAddress))
            {
                var fullAddresses = cardAddress.Addresses;

                if (fullAddresses != null)
                {
                    // Only the first address with a matching index is used. With no match, no
                    // address lookup, or a null list, the result is just the name.
                    var fullAddress = fullAddresses.FirstOrDefault(a => a.AddressIndex == addressIndex);

                    if (fullAddress != null)
                    {
                        addressDisplay.AppendLine("");
                        addressDisplay.Append(ConvertIAddressToString(fullAddress));
                    }
                }               
            }

            return addressDisplay.ToString();
        }
    }
}
