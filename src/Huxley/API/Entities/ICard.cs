/*
 * Declares card kinds, one interface per kind that adds nothing to ICard's Type, and a user
 * preference for internet help.
 */
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CardType
    {
        /// <summary>
        /// This is the first member, so it is the default CardType.
        /// </summary>
        NotSpecified,
        Customer,
        Supplier,
        Employee,
        Personal
    }

    public interface ICard
    {
        CardType Type { get; }
    }

    public interface ICustomer : ICard
    {
    }

    public interface ISupplier : ICard
    {
    }

    public interface IEmployee : ICard
    {
    }

    public interface IPersonal : ICard
    {
    }

    public interface IUserPreferences
    {
        bool UseInternetHelp { get; set; }
    }
}
