/*
 * Lists the pages, one PageUIDefinition per prefab under Resources/Pages, built from each prefab's
 * TalbeTo component, and loads page prefabs by PageState. LoadPagePrefab first takes a prefab from
 * an in-memory cache filled by PreLoadPagePrefabs and AddPagePrefabToPreloadList, and otherwise
 * loads it from Resources. A cached prefab is handed out once and then dropped.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PageConfig", menuName = "Trophy Slug/PageConfig", order = 2)]
public class PageConfig : ScriptableObject
{
    public bool showError;
    public string errorMessage;
    public List<PageUIDefinition> pages = new List<PageUIDefinition>();

    /// <summary>
    /// Unity does not serialize a Dictionary, so this cache lives only in memory and is not stored
    /// in the asset.
    /// </summary>
    private Dictionary<PageState, GameObject> preLoadedPagePrefabs = new Dictionary<PageState, GameObject>();

    /// <summary>
    /// Rebuilds the list from every prefab under Resources/Pages; stops at the first prefab without
    /// a TalbeTo or with Page_Empty, leaving the list partly filled and showError set.
    /// </summary>
    public void EditorUpdatePageList()
    {
        pages.Clear();
        showError = false;
        foreach (GameObject go in Resources.LoadAll("Pages", typeof(GameObject)))
        {
            PageUIDefinition def = new PageUIDefinition();
            if (go.GetComponent<TalbeTo>() == null)
            {
                showError = true;
                errorMessage = go.name + " is missing a TalbeTo component!";
                break;
            }
            if (go.GetComponent<TalbeTo>().pageState == PageState.Page_Empty)
            {
                showError = true;
                errorMessage = go.name + " is missing a PageState!";
                break;
            }
            def.pageState = go.GetComponent<TalbeTo>().pageState;
            def.loadPath = go.name;
            def.background = go.GetComponent<TalbeTo>().background;
            def.showTopAppBar = go.GetComponent<TalbeTo>().showTopAppBar;
            pages.Add(def);
        }
        // This runs even after a break, so a partial list is still ordered by PageState value.
        pages.Sort((x, y) => x.pageState.CompareTo(y.pageState));
    }

    public PageUIDefinition GetPageUIDefinition(PageState ps)
    {
        // Returns the first entry with that state, or the type's default if none matches.
        return pages.Find(x => x.pageState == ps);
    }

    public GameObject LoadPagePrefab(PageUIDefinition pageDef)
    {
        // A cached prefab is removed as it is returned, so the next load of that page goes to
        // Resources.Load unless it is preloaded again.
        if (preLoadedPagePrefabs.Count > 0 && preLoadedPagePrefabs.ContainsKey(pageDef.pageState))
        {
            GameObject tempObj;
            preLoadedPagePrefabs.TryGetValue(pageDef.pageState, out tempObj);
            preLoadedPagePrefabs.Remove(pageDef.pageState);
            return tempObj;
        }
        else
            return Resources.Load("Pages/" + pageDef.loadPath, typeof(GameObject)) as GameObject;
    }

    public void PreLoadPagePrefabs(PageState[] pageStates)
    {
        foreach (var state in pageStates)
        {
            // States already cached are skipped, so overlapping calls load each prefab once.
            if (!preLoadedPagePrefabs.ContainsKey(state))
                preLoadedPagePrefabs.Add(state, Resources.Load("Pages/" + GetPageUIDefinition(state).loadPath, typeof(GameObject)) as GameObject);
        }
    }

    public void AddPagePrefabToPreloadList(PageState state, GameObject prefab)
    {
        if (prefab == null)
            return;
        // There is no duplicate check here: Dictionary.Add throws ArgumentException if the state
        // is already cached.
        preLoadedPagePrefabs.Add(state, prefab);
    }

}
