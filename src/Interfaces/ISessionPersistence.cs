/*
 * Mutable session state for one user: access-token fields, identity, language and login-provider
 * settings.
 */
using System.Collections.Generic;

namespace Obravel.Protocol.Http.Interfaces
{
    public interface ISessionPersistence
    {
        long UserAppX { get; set; }
        string UserAppAccessToken { get; set; }
        string UserAppTokenType { get; set; }
        long UserAppTokenExpires { get; set; }
        string AcceptLanguage { get; set; }
        long UserId { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        byte CurrentLoginProvider { get; set; }
        string CurrentProviderKey { get; set; }
        byte LoginProviders { get; set; }

        /// <summary>
        /// Takes a set of required header names and a dictionary for header values. It returns
        /// nothing, so any result reaches the caller only through that dictionary.
        /// </summary>
        void GetRequestRequiredHeaderValues(HashSet<string> requestRequiredHeader, Dictionary<string, string> headerValues);
    }
}
