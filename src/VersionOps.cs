/*
 * Reads a version by id through VersionBase and wraps whatever Read returns in a new VersionLong.
 */
using System;
using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Document
{
    public class VersionOps
    {
        public static VersionLong Read(Access access, Guid versionId)
        {
            return new VersionLong()
            {
                Version = VersionBase.Read(access, versionId)
            };
        }
    }
}
