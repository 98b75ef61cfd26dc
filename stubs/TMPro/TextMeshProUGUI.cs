// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro): the UI text label, a plain TMP_Text.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
