using System;

namespace Infra.Core.DeviceInfo
{
    /// <summary>
    /// Reads the device and OS from the platform the game runs on, and the game's version.
    /// </summary>
    public class PlatformDeviceInfo : IDeviceInfo
    {
        public string DeviceName => Environment.MachineName;
        public string OsName => Environment.OSVersion.Platform.ToString();
        public string OsVersion => Environment.OSVersion.Version.ToString();
        public string ApplicationVersion => typeof(PlatformDeviceInfo).Assembly.GetName().Version.ToString();
    }
}
