using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Document
{
    /// <summary>
    /// Contains methods for database access.
    /// </summary>
    public class FolderBase : EntityDao<Folder>
    {
    }
}
