/*
 * Handler delegates: both take a request and a peer, and the second also outputs a
 * changed-properties DTO.
 */
using Obravel.Protocol.CustomOperations;

namespace Obravel.Protocol.Http.Operations
{
    public delegate TR OperationRequestAsyncHandler<in T, out TR>(
        T request, IPeer peer);

    public delegate TR OperationRequestHandler<in T, out TR, TR1>(
        T request, IPeer peer, out TR1 changePropertiesDTO);
}
