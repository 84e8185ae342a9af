/*
 * Peer contract for header checks: validates X, app id and version values, and issues X values.
 */
using Obravel.Protocol.CustomOperations;

namespace Obravel.Protocol.Http.Operations
{
    public interface IServerPeer : IPeer
    {
        bool IsValidHeaderX(string value);
        bool IsValidAppId(string value);
        string UpdateHeaderX();
        bool IsValidVersion(string value);
    }
}
