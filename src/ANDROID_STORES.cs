/// <summary>
/// The Android store the build is made for (Config.ANDROID_STORE).
/// </summary>
public enum ANDROID_STORES
{
    GOOGLEPLAY,
    AMAZON
}
