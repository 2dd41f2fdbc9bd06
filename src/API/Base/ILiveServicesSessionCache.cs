using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Data from live services that is kept for the whole session.
    /// </summary>
    public interface ILiveServicesSessionCache
    {
        IEnumerable<ISuperannuationProduct> SuperannuationProducts { get; set; }
        /// <summary>
        /// True once the superannuation products have been loaded.
        /// </summary>
        bool IsSuperannuationProductsLoaded { get; }

        /// <summary>
        /// This is by design as there is no recorded history of this data beingupdated while the product is running
        /// </summary>
        IEnumerable<IElectronicServiceAddress> ElectronicServiceAddresses { get; set; }
    }
}
