/*
 * Gives the config assets one shared instance: Instance finds a ConfigManager already in the
 * scene, or else loads and instantiates the prefab, whose Awake stores itself and keeps its object
 * across scene loads.
 */
using UnityEngine;

/// <summary>
/// Holds the config assets; it lives on the Managers/_ConfigManager prefab that AppInitializer
/// instantiates, whose fields name the assets.
/// </summary>
public class ConfigManager : MonoBehaviour
{
    private static ConfigManager _instance;

    public PageConfig pageConfig;
    public ModalConfig modalConfig;
    public PrefabsConfig prefabConfig;
    public ColorConfig colorConfig;
    public IconsConfig iconsConfig;
    public FlagConfig flagConfig;
    public SoundConfig soundConfig;
    public SkillCircleConfig skillCircleConfig;
    public PlayerCardConfig playerCardConfig;

    public static ConfigManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ConfigManager>();
            }
            if (_instance == null)
            {
                // When the prefab is active, its Awake runs inside Instantiate and sets _instance,
                // which the next line returns.
                Instantiate(Resources.Load("Managers/_ConfigManager", typeof(GameObject)));
            }
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
