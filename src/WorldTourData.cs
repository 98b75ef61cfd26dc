/*
 * Builds a WorldTourData from a JSON token. Each key is copied only when it exists, so missing
 * keys keep their defaults. Every match entry becomes a WorldTourFranchise. As the matches are
 * read, clubsCount counts the entries and currentClub counts those already played, meaning their
 * result is not "x-x".
 */
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;

public class WorldTourData {

    public string countryCode { get; set; }
    public List<WorldTourFranchise> tourFranchises { get; set; }
    public bool done { get; set; }
    public bool claimed { get; set; }
    public int points { get; set; }
    public bool active { get; set; }
    public long available_in { get; set; }

    public int clubsCount { get; set; }
    public int currentClub { get; set; }

    public static WorldTourData WorldTourDataFromToken(JToken tourData) {

        WorldTourData currentWorldTourData = new WorldTourData();
        WorldTourFromJTokenConstructor(tourData, currentWorldTourData);
        return currentWorldTourData;
    }

    /// <summary>
    /// Fills the passed instance rather than creating one, so the same object can be refreshed from
    /// a new token.
    /// </summary>
    public static void WorldTourFromJTokenConstructor(JToken tourData, WorldTourData currentWorldTourData) {
        
        // Any exception ends parsing silently, leaving only the fields set before the failure.
        try {
            
            if (JsonUtilityFunctions.CheckIfJTokenExists(tourData["available_in"])) {
                currentWorldTourData.available_in = tourData["available_in"].ToObject<long>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(tourData["country"])) {
                currentWorldTourData.countryCode = tourData["country"].ToObject<string>();
            }
            // With a missing or empty matches key, tourFranchises and both counters keep their
            // previous values, with tourFranchises null on a fresh instance.
            if (JsonUtilityFunctions.CheckIfJTokenExists(tourData["matches"]) && tourData["matches"].HasValues) {

                // The counters are reset before counting, so reparsing into the same instance does
                // not add to old totals.
                currentWorldTourData.currentClub = 0;
                currentWorldTourData.clubsCount = 0;

                JArray worldTourMatches = tourData["matches"].ToObject<JArray>();
                currentWorldTourData.tourFranchises = new List<WorldTourFranchise>();

                for (int i = 0; i < worldTourMatches.Count; i++) {

                    WorldTourFranchise currentWorldTourWorldTourFranchise = new WorldTourFranchise();

                    if (JsonUtilityFunctions.CheckIfJTokenExists(worldTourMatches[i]["franchise_id"])) {
                        currentWorldTourWorldTourFranchise.franchiseId = worldTourMatches[i]["franchise_id"].ToObject<long>();
                    }
    
                    if (JsonUtilityFunctions.CheckIfJTokenExists(worldTourMatches[i]["franchise"])) {
                        currentWorldTourWorldTourFranchise.franchise = Franchise.FranchiseFromToken(worldTourMatches[i]["franchise"]);
                    }
    
                    if (JsonUtilityFunctions.CheckIfJTokenExists(worldTourMatches[i]["match_id"])) {
                        currentWorldTourWorldTourFranchise.match_id = worldTourMatches[i]["match_id"].ToObject<long>();
                    }
    
                    if (JsonUtilityFunctions.CheckIfJTokenExists(worldTourMatches[i]["points"])) {
                        currentWorldTourWorldTourFranchise.points = worldTourMatches[i]["points"].ToObject<int>();
                    }
    
                    if (JsonUtilityFunctions.CheckIfJTokenExists(worldTourMatches[i]["result"])) {
                        currentWorldTourWorldTourFranchise.resultOfMatch = worldTourMatches[i]["result"].ToObject<string>();
                        
                        // For results "2-1", "x-x", "x-x", currentClub ends at 1 and clubsCount at
                        // 3. When the played matches come first, currentClub is the index of the
                        // first unplayed one.
                        if (currentWorldTourWorldTourFranchise.resultOfMatch != "x-x") {
                            currentWorldTourData.currentClub++;
                        }
                    }
                    else {
                        // A missing result is stored as the unplayed marker "x-x" and is not
                        // counted in currentClub.
                        currentWorldTourWorldTourFranchise.resultOfMatch = "x-x";
                    }

                    currentWorldTourData.clubsCount++;

                    currentWorldTourData.tourFranchises.Add(currentWorldTourWorldTourFranchise);
                }
            }
            
            if (JsonUtilityFunctions.CheckIfJTokenExists(tourData["points"])) {
                currentWorldTourData.points = tourData["points"].ToObject<int>();
            }
    
            if (JsonUtilityFunctions.CheckIfJTokenExists(tourData["active"])) {
                currentWorldTourData.active = tourData["active"].ToObject<bool>();
            }
    
            if (JsonUtilityFunctions.CheckIfJTokenExists(tourData["done"])) {
                currentWorldTourData.done = tourData["done"].ToObject<bool>();
            }
            
            if (JsonUtilityFunctions.CheckIfJTokenExists(tourData["claimed"])) {
                currentWorldTourData.claimed = tourData["claimed"].ToObject<bool>();
            }

        }
        catch {
        }
    }


    /// <summary>
    /// One match in the tour: the opponent club, the match id, the points earned and the result
    /// text, where "x-x" marks a match not yet played.
    /// </summary>
    public class WorldTourFranchise {

        public Franchise franchise;
        public long franchiseId;
        public string resultOfMatch = string.Empty;
        public long match_id;
        public int points;
    }
}
