/*
 * Exposes an integer Id and a method returning an IUIEntity from the lookup.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IDomainObjectLookup
    {
        IUIEntity GetUIEntityFromLookup();
        int Id { get; }
    }
}
