/*
 * Describes the device, its operating system and the game's version as text.
 */
namespace Infra.Core.DeviceInfo
{
    public interface IDeviceInfo
    {
        string DeviceName { get; }
        string OsName { get; }
        string OsVersion { get; }
        string ApplicationVersion { get; }
    }
}
