using System.Collections.Generic;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A card's addresses as held in a context's lookup cache, handed in by the caller.
    /// </summary>
    public interface ICardAddressLookup
    {
        IEnumerable<ICardAddress> Addresses { get; }
    }

    public interface ICardAddress : IStreetAddress
    {
        int AddressIndex { get; }
    }
}
