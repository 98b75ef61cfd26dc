// Stand-in for the PartaGames Android permission plug-in (PartaGames.Android): no permission is granted and every request is refused.
using System;

namespace PartaGames.Android
{
    public enum PermissionType
    {
        WRITE_EXTERNAL_STORAGE
    }

    public static class PermissionGranterUnity
    {
        public static bool IsPermissionGranted(string permission)
        {
            return false;
        }

        // The request is answered at once: refused.
        public static void GrantPermission(string permission, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
