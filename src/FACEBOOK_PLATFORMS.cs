/// <summary>
/// The Facebook platform the build is made for (Config.FACEBOOK_PLATFORM).
/// </summary>
public enum FACEBOOK_PLATFORMS
{
    GAMEROOM
}
