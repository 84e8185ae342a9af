/*
 * Resolves the server URL for the environment the configuration currently reports by passing its
 * Environment to GetServerUrl.
 */
namespace Obravel.Protocol.Http.Interfaces
{
    public static class IConfigurationsPersistenceExt
    {
        public static string GetCurrentServerUrl(this IConfigurationsPersistence configurationsPersistence)
        {
            return configurationsPersistence.GetServerUrl(configurationsPersistence.Environment);
        }
    }
}
