/*
 * Read-only app configuration: identity values, content settings, the active environment name, and
 * a lookup from an environment name to a server URL.
 */
namespace Obravel.Protocol.Http.Interfaces
{
    public interface IConfigurationsPersistence
    {
        string AppId { get; }
        string AppVersion { get; }
        string AppKey { get; }

        string ContentEncoding { get; }
        string ContentType { get; }
        string Environment { get; }

        string GetServerUrl(string environment);
    }
}
