namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// An online company file as listed to the user; handed in and read by the caller.
    /// </summary>
    public class CloudFileDisplayInfo
    {
    }
}
