/// <summary>
/// TextMesh Pro inline sprite tags for the icons written into labels. Cash and credits use the
/// same sprite indexes as the labels that write them by hand (4 and 5); the match text icons are
/// looked up by name in the sprite asset.
/// </summary>
public static class SpriteHelper
{
    public const string CASH_COIN = "<sprite=4>";
    public const string CREDIT_COIN = "<sprite=5>";

    public const string GOAL_BALL = "<sprite name=\"goal_ball\">";
    public const string YELLOW_CARD = "<sprite name=\"yellow_card\">";
    public const string RED_CARD = "<sprite name=\"red_card\">";
    public const string SONG_NOTE = "<sprite name=\"song_note\">";
}
