namespace VALNEVIK.Huxley.Utilities.Update
{
    public interface IProductUpdateUtility
    {
        bool CheckForUpdates();
    }
}
