/*
 * Runs a message through a list of maskers in list order, with each masker receiving the previous
 * one's output.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.DataProtectors
{
    public class DataProtector
    {
        private readonly List<IMask> listOfMaskers;

        public DataProtector(List<IMask> listOfMaskers)
        {
            this.listOfMaskers = listOfMaskers;
        }

        public string Protect(string message)
        {
            // With an empty list the message comes back unchanged.
            listOfMaskers.ForEach(masker => message = masker.Mask(message));
            return message;
        }
    }
}
