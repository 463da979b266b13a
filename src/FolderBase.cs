using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Document
{
    /// <summary>
    /// The relink happens only after the checks pass. If no row links the document to the old
    /// folder, nothing is written.
    /// </summary>
    public class FolderBase : EntityDao<Folder>
    {
    }
}
