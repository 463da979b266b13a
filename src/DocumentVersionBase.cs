/*
 * Adds no members; all behavior comes from EntityDao<DocumentVersion>.
 */
using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Document
{
    public class DocumentVersionBase : EntityDao<DocumentVersion>
    {
    }
}
