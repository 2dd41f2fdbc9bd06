/*
 * Command with a single parameterless Execute method.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IShowUICommand
    {
        void Execute();
    }
}
