/*
 * Page with a single Slides value and an empty page name.
 */
using UnityEngine;

public class TeamSelect_Page : TalbeTo
{
    
    public enum Slides
    {
        Empty = 1
    };
    
    public override string GetPageName()
    {
        return "";
    }
}
