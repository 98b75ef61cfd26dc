/*
 * Test slide that hands three PlayerModel views a list of match players: the goalkeeper is drawn
 * as a head, and two randomly picked players are drawn as upper body and full figure.
 */
using System.Collections.Generic;
using UnityEngine;
using Privelia;


public class PlayerModelTest : Slide
{
    public PlayerModel pMod;
    public PlayerModel pMod1;
    public PlayerModel pMod2;

    public void OnData(List<MatchPlayer> players)
    {
        pMod.SetPlayer(players.Find(p => p.isGoalkeeper), PlayerModel.ViewModes.HEAD); 
        pMod1.SetPlayer(players[Random.Range(0, players.Count - 1)], PlayerModel.ViewModes.UPPER_BODY); 
        pMod2.SetPlayer(players[Random.Range(0, players.Count - 1)], PlayerModel.ViewModes.FULL); 
    }
}
