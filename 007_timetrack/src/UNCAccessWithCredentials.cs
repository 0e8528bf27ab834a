using System;
using System.IO;

namespace UNCAccessWithCredentials
{
    // Stand-in for the Windows "net use" helper (WNetAddConnection2 on a UNC share; not served). Here FolderSAPIn is a
    // local folder: connecting does nothing and succeeds when the folder is there.
    class UNCAccessWithCredentials : IDisposable
    {
        public bool NetUseWithCredentials(string unc, string user, string domain, string password) => Directory.Exists(unc);

        public void Dispose()
        {
        }
    }
}
