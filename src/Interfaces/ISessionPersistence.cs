using System.Collections.Generic;

namespace Obravel.Protocol.Http.Interfaces
{
    /// <summary>
    /// Fills headerValues with values for the requested header names.
    /// </summary>
    public interface ISessionPersistence
    {
        void GetRequestRequiredHeaderValues(HashSet<string> requestRequiredHeader, Dictionary<string, string> headerValues);
    }
}
