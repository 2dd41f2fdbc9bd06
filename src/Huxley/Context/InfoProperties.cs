namespace VALNEVIK.Huxley.Context
{
    /// <summary>
    /// Help context ids of the information windows.
    /// </summary>
    public enum InfoProperties
    {
        SyncCompanyFile = 1
    }
}
