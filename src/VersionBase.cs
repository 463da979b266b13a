/*
 * Gives Version the EntityDao operations, such as the Read that VersionOps calls.
 */
using System;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Document
{
    public class VersionBase : EntityDao<Version>
    {
    }
}
