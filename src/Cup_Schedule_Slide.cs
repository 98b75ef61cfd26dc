using Privelia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cup bracket slide. It keeps one rendered kit preview per franchise, which the bracket's match
/// cells (CupScheduleMatchCellView) copy onto their shirts.
/// </summary>
public class Cup_Schedule_Slide : Slide
{
    /// <summary>
    /// Render slots for the kit previews, one per distinct club in the bracket.
    /// </summary>
    public PhotoShootRequester[] renderFarm;

    /// <summary>
    /// Rendered shirt per franchise id. Its texture can still be empty while the render runs, so
    /// the cells keep checking it.
    /// </summary>
    public Dictionary<long, RawImage> renderedShirts = new Dictionary<long, RawImage>();

    private int renderShirtIndexer;

    /// <summary>
    /// Renders a franchise's kit once; a repeated id keeps its first preview. When every render
    /// slot is taken, the club is left without a cached shirt.
    /// </summary>
    public void RenderShirt(long franchiseID, ClubKit clubKit)
    {
        if (renderedShirts.ContainsKey(franchiseID) || renderFarm == null || renderShirtIndexer >= renderFarm.Length)
        {
            return;
        }

        renderFarm[renderShirtIndexer].SetTexture(clubKit, true);
        renderedShirts.Add(franchiseID, renderFarm[renderShirtIndexer].rawImage);
        renderShirtIndexer++;
    }
}
