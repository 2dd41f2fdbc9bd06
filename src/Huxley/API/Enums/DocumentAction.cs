namespace VALNEVIK.Huxley.API.Enums
{
    public enum DocumentAction
    {
        ToBePrinted,
        ToBeEmailed,
        ToBePrintedAndEmailed,
        AlreadyPrintedOrEmailed
    }

    /// <summary>
    /// Cached lookup sets a context can refresh or clear.
    /// </summary>
    public enum SetType
    {
        Local,
        Cards,
        CardAddresses
    }
}
