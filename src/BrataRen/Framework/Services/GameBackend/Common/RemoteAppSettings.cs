/*
 * The application settings the backend keeps for an application ID; read from the "settings" JSON
 * object of the backend's answer. Nothing reads a setting yet, so it declares none.
 */
namespace BrataRen.Framework.Services.GameBackend.Common
{
    public class RemoteAppSettings
    {
    }
}
