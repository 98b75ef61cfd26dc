/*
 * Places 3D player models for both teams of a match under fixed holder transforms and keeps them
 * for reuse between calls. SetModelsForMatch sets the two lights by game build, records the
 * players received per side, spawns models into holders or re-dresses ones already made, then, if
 * the home list is missing or empty, or else the away list is, calls SetModelsForMatchBlack. That
 * routine fills one side with models marked unknown, dressed as the other side's recorded players
 * or as a fallback player parsed from a bundled JSON string.
 */
using System.Collections.Generic;
using UnityEngine;
using Privelia;
using Newtonsoft.Json.Linq;

public class PlayerModelForMatch : MonoBehaviour
{
    /// <summary>
    /// Indexed by the same i as the player lists, so each list needs no more entries than there are
    /// holders on its side.
    /// </summary>
    public GameObject[] homeTeamHolders;
    public GameObject[] awayTeamHolders;

    public Light directionalOne;
    public Light directionalTwo;

    /// <summary>
    /// Models made so far, kept across calls; once three exist on a side, later calls re-dress them
    /// instead of instantiating new ones.
    /// </summary>
    List<GameObject> spawnedHomePlayers = new List<GameObject>();
    List<GameObject> spawnedAwayPlayers = new List<GameObject>();

    /// <summary>
    /// Players from the latest call with null entries skipped, so an index here can differ from the
    /// holder index; SetModelsForMatchBlack dresses the opposite side's placeholders from these.
    /// </summary>
    List<Player> spawnedHomePlayersInfo = new List<Player>();
    List<Player> spawnedAwayPlayersInfo = new List<Player>();

    public void SetModelsForMatch(List<Player> homeTeamPlayers, List<Player> awayTeamPlayers)
    {
        if (Config.GAME == Config.GAMES.PRIVELIA)
        {
            directionalOne.intensity = 1.2f;
            directionalTwo.intensity = 1.2f;
        }
        else
        {
            directionalOne.intensity = 1.7f;
            directionalTwo.intensity = 1.8f;
        }


        // Cleared each call so the list reflects only this call's players.
        spawnedHomePlayersInfo.Clear();

        if (homeTeamPlayers != null)
        {
            for (int i = 0; i < homeTeamPlayers.Count; i++)
            {
                if (homeTeamPlayers[i] != null)
                {
                    spawnedHomePlayersInfo.Add(homeTeamPlayers[i]);

                    // Checks how many models exist, not i. Example: a first call with three
                    // players spawns models at holders 0, 1 and 2; a second call finds Count at 3
                    // and re-dresses spawnedHomePlayers[i] instead.
                    if (spawnedHomePlayers.Count < 3)
                    {
                        // Parented to holder i; localPosition is then zeroed so the model sits on
                        // the holder's origin, and layer 15 is set through its whole hierarchy.
                        GameObject newPlayer = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, homeTeamHolders[i].transform.position, homeTeamHolders[i].transform.localRotation, homeTeamHolders[i].transform);
                        newPlayer.transform.localPosition = Vector3.zero;
                        newPlayer.GetComponent<PlayerModel>().SetPlayerFullyStatic(homeTeamPlayers[i], PlayerModel.ViewModes.FULL);
                        newPlayer.GetComponent<PlayerModel>().HomeTeamMatchPose(i);
                        newPlayer.transform.ChangeLayersRecursively(15);
                        spawnedHomePlayers.Add(newPlayer);
                    }
                    else if (spawnedHomePlayers[i] != null)
                    {
                        GameObject player = spawnedHomePlayers[i];
                        // Undoes SetAsUnknown, which an earlier placeholder pass may have applied
                        // to this reused model.
                        player.GetComponent<PlayerModel>().RevertUnknown();
                        player.GetComponent<PlayerModel>().SetPlayerFullyStatic(homeTeamPlayers[i], PlayerModel.ViewModes.FULL);
                        player.GetComponent<PlayerModel>().HomeTeamMatchPose(i);
                    }
                }
            }
        }

        spawnedAwayPlayersInfo.Clear();

        if (awayTeamPlayers != null)
        {
            for (int i = 0; i < awayTeamPlayers.Count; i++)
            {
                if (awayTeamPlayers[i] != null)
                {
                    spawnedAwayPlayersInfo.Add(awayTeamPlayers[i]);

                    // Same reuse rule as the home side, with away poses.
                    if (spawnedAwayPlayers.Count < 3)
                    {
                        GameObject newPlayer = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, awayTeamHolders[i].transform.position, awayTeamHolders[i].transform.localRotation, awayTeamHolders[i].transform);
                        newPlayer.transform.localPosition = Vector3.zero;
                        newPlayer.GetComponent<PlayerModel>().SetPlayerFullyStatic(awayTeamPlayers[i], PlayerModel.ViewModes.FULL);
                        newPlayer.GetComponent<PlayerModel>().AwayTeamMatchPose(i);
                        newPlayer.transform.ChangeLayersRecursively(15);
                        spawnedAwayPlayers.Add(newPlayer);
                    }
                    else if (spawnedAwayPlayers[i] != null)
                    {
                        GameObject player = spawnedAwayPlayers[i];
                        player.GetComponent<PlayerModel>().RevertUnknown();
                        player.GetComponent<PlayerModel>().SetPlayerFullyStatic(awayTeamPlayers[i], PlayerModel.ViewModes.FULL);
                        player.GetComponent<PlayerModel>().AwayTeamMatchPose(i);
                    }
                }
            }
        }

        //Show unknown players for a team whose information was not sent by the server
        if (homeTeamPlayers == null || homeTeamPlayers != null && homeTeamPlayers.Count == 0)
        {
            // Home is checked first: if both lists are null or empty, only the home side gets
            // placeholders and the away holders stay as they are.
            SetModelsForMatchBlack(true);
        }
        else if (awayTeamPlayers == null || awayTeamPlayers != null && awayTeamPlayers.Count == 0)
        {
            // The default flag value fills the away side.
            SetModelsForMatchBlack();
        }
    }

    /// <summary>
    /// hometeamUnknown picks the side to fill: false fills away holders, true fills home holders.
    /// Lighting is set as in SetModelsForMatch, since this can run on its own.
    /// </summary>
    public void SetModelsForMatchBlack(bool hometeamUnknown = false)
    {
        if (Config.GAME == Config.GAMES.PRIVELIA)
        {
            directionalOne.intensity = 1.2f;
            directionalTwo.intensity = 1.2f;
        }
        else
        {
            directionalOne.intensity = 1.7f;
            directionalTwo.intensity = 1.8f;
        }

        // Parsed on every call, whether or not the fallback is needed.
        JObject data = JObject.Parse(ScriptForDefaultPro11SelectionModel.jsonPrivelia);
        Player customPlayer = Player.PlayerFromToken(data["data"]["player"]);

        if (hometeamUnknown == false)
        {
            // Loops over every holder rather than a player count, so each away slot gets a
            // placeholder even when fewer home players are recorded.
            for (int i = 0; i < awayTeamHolders.Length; i++)
            {
                // As in SetModelsForMatch, instantiates until three away models exist, then
                // re-dresses the model at slot i.
                if (spawnedAwayPlayers.Count < 3)
                {
                    GameObject newPlayer = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, awayTeamHolders[i].transform.position, awayTeamHolders[i].transform.localRotation, awayTeamHolders[i].transform);
                    newPlayer.transform.localPosition = Vector3.zero;
                    // Example: with two home players recorded, slots 0 and 1 show those players
                    // and slot 2 shows the fallback player.
                    if (spawnedHomePlayersInfo != null && spawnedHomePlayersInfo.Count > i)
                    {
                        // Set as the user only
                        newPlayer.GetComponent<PlayerModel>().SetPlayerFullyStatic(spawnedHomePlayersInfo[i], PlayerModel.ViewModes.FULL);
                    }
                    else
                    {
                        newPlayer.GetComponent<PlayerModel>().SetPlayerFullyStatic(customPlayer, PlayerModel.ViewModes.FULL);
                    }

                    newPlayer.GetComponent<PlayerModel>().AwayTeamMatchPose(i);
                    newPlayer.transform.ChangeLayersRecursively(15);
                    spawnedAwayPlayers.Add(newPlayer);
                    // Marked unknown after pose and layer setup, so the unknown look is the last
                    // change made to the model.
                    newPlayer.GetComponent<PlayerModel>().SetAsUnknown();
                }
                else
                {
                    GameObject player = spawnedAwayPlayers[i];

                    if (spawnedHomePlayersInfo != null && spawnedHomePlayersInfo.Count > i)
                    {
                        // Set as the user only
                        player.GetComponent<PlayerModel>().SetPlayerFullyStatic(spawnedHomePlayersInfo[i], PlayerModel.ViewModes.FULL);
                    }
                    else
                    {
                        player.GetComponent<PlayerModel>().SetPlayerFullyStatic(customPlayer, PlayerModel.ViewModes.FULL);
                    }

                    player.GetComponent<PlayerModel>().AwayTeamMatchPose(i);
                    player.GetComponent<PlayerModel>().SetAsUnknown();
                }
            }
        }

        // A separate if rather than else, but with one bool exactly one of the two loops runs.
        if (hometeamUnknown)
        {
            for (int i = 0; i < homeTeamHolders.Length; i++)
            {
                if (spawnedHomePlayers.Count < 3)
                {
                    GameObject newPlayer = Instantiate(ConfigManager.Instance.prefabConfig.playerModel, homeTeamHolders[i].transform.position, homeTeamHolders[i].transform.localRotation, homeTeamHolders[i].transform);
                    newPlayer.transform.localPosition = Vector3.zero;
                    // Mirrors the away branch: home placeholders borrow recorded away players by
                    // index, or the fallback.
                    if (spawnedAwayPlayersInfo != null && spawnedAwayPlayersInfo.Count > i)
                    {
                        // Set as the user only
                        newPlayer.GetComponent<PlayerModel>().SetPlayerFullyStatic(spawnedAwayPlayersInfo[i], PlayerModel.ViewModes.FULL);
                    }
                    else
                    {
                        newPlayer.GetComponent<PlayerModel>().SetPlayerFullyStatic(customPlayer, PlayerModel.ViewModes.FULL);
                    }

                    newPlayer.GetComponent<PlayerModel>().HomeTeamMatchPose(i);
                    newPlayer.transform.ChangeLayersRecursively(15);
                    spawnedHomePlayers.Add(newPlayer);
                    newPlayer.GetComponent<PlayerModel>().SetAsUnknown();
                }
                else
                {
                    GameObject player = spawnedHomePlayers[i];

                    if (spawnedAwayPlayersInfo != null && spawnedAwayPlayersInfo.Count > i)
                    {
                        // Set as the user only
                        player.GetComponent<PlayerModel>().SetPlayerFullyStatic(spawnedAwayPlayersInfo[i], PlayerModel.ViewModes.FULL);
                    }
                    else
                    {
                        player.GetComponent<PlayerModel>().SetPlayerFullyStatic(customPlayer, PlayerModel.ViewModes.FULL);
                    }

                    player.GetComponent<PlayerModel>().HomeTeamMatchPose(i);
                    player.GetComponent<PlayerModel>().SetAsUnknown();
                }
            }
        }
    }
}
