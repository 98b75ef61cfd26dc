// Stand-in for the PartaGames Android permission plug-in (PartaGames.Android): no permission is granted and every request is refused,
// unless a test sets Granted.
using System;

namespace PartaGames.Android
{
    public enum PermissionType
    {
        WRITE_EXTERNAL_STORAGE
    }

    public static class PermissionGranterUnity
    {
        // Set by a test: every permission is held (and every request granted).
        public static bool Granted;

        public static bool IsPermissionGranted(string permission)
        {
            return Granted;
        }

        // The request is answered at once: refused unless Granted.
        public static void GrantPermission(string permission, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(Granted);
            }
        }
    }
}
