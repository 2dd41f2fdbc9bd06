namespace VALNEVIK.Huxley.Library.API
{
    /// <summary>
    /// A library server's service, handed in by the caller; gives the share folders of the server,
    /// local or network form as asked.
    /// </summary>
    public interface ILibraryService
    {
        string GetBackupSharePath(bool isLocal);

        string GetImportSharePath(bool isLocal);

        string GetRestoreSharePath(bool isLocal);

        string GetMigrationSharePath(bool isLocal);
    }
}
