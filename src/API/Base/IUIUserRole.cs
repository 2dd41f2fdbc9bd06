/*
 * A read-only description of a user role, with a flag that marks system roles.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIUserRole
    {
        string Role { get; }
        string Description { get; }
        bool IsSystem { get; }
    }
}
