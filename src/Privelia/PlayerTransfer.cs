/*
 * Parses a JSON array of transfer records into PlayerTransfer objects. The outer object acts only
 * as a container: its transferList receives one new PlayerTransfer per array element. Each entry
 * is filled from the keys that pass JsonUtilityFunctions.CheckIfJTokenExists, while the
 * container's own scalar fields stay untouched. An exception stops the loop but keeps the entries
 * already added, and it is logged only under Config.DEBUG.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Privelia
{
    /// <summary>
    /// Serves both as a single record (the scalar, club and clubName fields) and as the holder of a
    /// list of such records. Records built by TransferFromToken leave their own transferList null.
    /// </summary>
    public class PlayerTransfer
    {
        public PlayerTransfer()
        {
        }

        public int season { get; set; }
        public long club_id { get; set; }
        public int goals { get; set; }
        public int assists { get; set; }
        public int cards { get; set; }
        public int mom { get; set; }
        public float rating { get; set; }
        public float avg_rating { get; set; }
        public int matches { get; set; }
        public string type { get; set; }
        public int group { get; set; }
        public long transfer_price { get; set; }
        public long drop_per_second { get; set; }
        public int division { get; set; }
        public Club club { get; set; }
        public string clubName { get; set; }
        /// <summary>
        /// Filled only on the container object. Each TransferFromToken run on an instance replaces
        /// this with a new list.
        /// </summary>
        public List<PlayerTransfer> transferList { get; set; }

        /// <summary>
        /// Convenience overload that allocates the container and fills it. It always returns a
        /// non-null object with a non-null transferList, even when parsing fails.
        /// </summary>
        public static PlayerTransfer TransferFromToken(JToken transferData)
        {
            PlayerTransfer transfer = new PlayerTransfer();
            TransferFromToken(transferData, transfer);
            return transfer;
        }

        /// <summary>
        /// Fills an existing instance: only its transferList is replaced, and its other properties
        /// are left as they were. transferData is expected to be a JSON array; for example, an
        /// array of three objects yields three entries in array order.
        /// </summary>
        public static void TransferFromToken(JToken transferData, PlayerTransfer transfer)
        {
            try
            {
                // Assigned before the conversion, so a null transferData or a failed conversion
                // still leaves an empty list rather than null.
                transfer.transferList = new List<PlayerTransfer>();

                JArray transferList = transferData.ToObject<JArray>();
                for (int index = 0; index < transferList.Count; index ++)
                {
                    PlayerTransfer pTransfer = new PlayerTransfer();

                    // The club is parsed into a full Club object through Club.ClubFromToken. The
                    // plain club_id and club_name fields are read separately and do not depend on
                    // it.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["club"]))
                    {
                        pTransfer.club = Club.ClubFromToken(transferList[index]["club"]);
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["season"]))
                    {
                        pTransfer.season = transferList[index]["season"].ToObject<int>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["club_id"]))
                    {
                        pTransfer.club_id = transferList[index]["club_id"].ToObject<long>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["goals"]))
                    {
                        pTransfer.goals = transferList[index]["goals"].ToObject<int>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["assists"]))
                    {
                        pTransfer.assists = transferList[index]["assists"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["cards"]))
                    {
                        pTransfer.cards = transferList[index]["cards"].ToObject<int>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["mom"]))
                    {
                        pTransfer.mom = transferList[index]["mom"].ToObject<int>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["rating"]))
                    {
                        pTransfer.rating = transferList[index]["rating"].ToObject<float>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["avg_rating"]))
                    {
                        pTransfer.avg_rating = transferList[index]["avg_rating"].ToObject<float>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["matches"]))
                    {
                        pTransfer.matches = transferList[index]["matches"].ToObject<int>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["type"]))
                    {
                        pTransfer.type = transferList[index]["type"].ToObject<string>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["group"]))
                    {
                        pTransfer.group = transferList[index]["group"].ToObject<int>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["division"]))
                    {
                        pTransfer.division = transferList[index]["division"].ToObject<int>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["transfer_price"]))
                    {
                        pTransfer.transfer_price = transferList[index]["transfer_price"].ToObject<long>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["drop_per_second"]))
                    {
                        pTransfer.drop_per_second = transferList[index]["drop_per_second"].ToObject<long>();
                    }

                    // The JSON key "club_name" maps to clubName. Every other key in this loop
                    // matches its property name.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(transferList[index]["club_name"]))
                    {
                        pTransfer.clubName = transferList[index]["club_name"].ToObject<string>();
                    }

                    // An entry is added only after all its fields are read. An exception partway
                    // through an element therefore drops that element and every later one.
                    transfer.transferList.Add(pTransfer);
                }
            }
            catch (Exception e)
            {
                if (Config.DEBUG)
                {
                    Debug.LogError("Construct player error " + e.StackTrace);
                }
            }
        }
    }
}
