namespace time.track.logic
{
    /// <summary>
    /// The licensed version of the application: its name, limits of devices and users, and the application.
    /// </summary>
    public class Version
    {
        public string VersionName { get; }
        public int DevicesLimit { get; }
        public int UsersLimit { get; }
        public string AppName { get; }

        public Version(string versionName, int devicesLimit, int usersLimit, string appName)
        {
            VersionName = versionName;
            DevicesLimit = devicesLimit;
            UsersLimit = usersLimit;
            AppName = appName;
        }
    }
}
