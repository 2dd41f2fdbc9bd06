/*
 * Declares member-less interfaces for superannuation products and electronic service addresses.
 */
namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface ISuperannuationProduct
    {
    }

    public interface IElectronicServiceAddress
    {
    }
}
