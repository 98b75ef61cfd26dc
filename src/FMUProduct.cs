/*
 * Holds one store product read from JSON. The static factories create an instance and call the
 * parsing method, which copies each key it finds into the matching property and leaves the others
 * at their defaults. Parsing stops at the first exception, logs the stack trace and reports
 * failure, so the list factory drops any product that fails to parse. Each nested bonus object
 * sets its flag only when it has child values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class FMUProduct {
    public FMUProduct() {
    }

    public string typeOfProduct { get; set; }
    public string id { get; set; }
    public long credits { get; set; }
    public string imageUri { get; set; }
    public int savingPercent { get; set; }
    public string localizedPrice { get; set; }
    public string baseID { get; set; }
    public string steamPriceString { get; set; }
    public decimal steamPrice { get; set; }
    public string steamBeforePriceString { get; set; }
    public decimal steamBeforePrice { get; set; }
    public long creditsBefore { get; set; }
    public long bonusCash { get; set; }


    public bool bonusPlayer { get; set; }
    public string bonusPlayerText { get; set; }
    public string bonusPlayerTextI2L { get; set; }
    public int bonusPlayerRarity { get; set; }

    public bool bonusTraining { get; set; }
    public int bonusTrainingType { get; set; }
    public string bonusTrainingText { get; set; }
    public string bonusTrainingTextI2L { get; set; }

    public bool bonusBooster { get; set; }
    public int bonusBoosterCount { get; set; }
    public string bonusBoosterText { get; set; }
    public string bonusBoosterTextI2L { get; set; }

    public bool isStarterPack { get; set; }
    public string starterPackBeforeId { get; set; }

    public bool isSpecialPack { get; set; }
    public string specialPackBeforeId { get; set; }
    public string specialPackHeaderI2L { get; set; }
    public string specialPackHeaderFallback { get; set; } 
    public bool specialPackOneTimeOnly { get; set; }
    public string specialPackOneTimeHeaderI2l { get; set; }


    public int savePercent { get; set; }
    
    public bool isGift { get; set; }

    public float costPerCredit { get; set; }

    /// <summary>
    /// Returns null instead of a partly filled object when parsing fails, so callers must check the
    /// result for null.
    /// </summary>
    public static FMUProduct FMUProductFromJToken(JToken product) {
        var fmuProduct = new FMUProduct();
        var success = fmuProduct.FMUProductFromJTokenConstructor(product);
        if (success) {
            return fmuProduct;
        }

        return null;
    }

    /// <summary>
    /// Each element of the array is parsed on its own. A failing element is skipped, so the list
    /// can be shorter than the input, or empty.
    /// </summary>
    public static List<FMUProduct> FMUProductListFromJToken(JToken products) {
        var fmuProductList = new List<FMUProduct>();

        var jProductsArray = products.ToObject<JToken[]>();

        foreach (var jProduct in jProductsArray) {
      
        var fmuProduct = FMUProductFromJToken(jProduct);

        

          if (fmuProduct != null) {
              fmuProductList.Add(fmuProduct);
          }
            
        }

        return fmuProductList;
    }


    /// <summary>
    /// Fills this instance in place and returns true on success. Properties assigned before an
    /// exception keep their values even though the method returns false.
    /// </summary>
    public bool FMUProductFromJTokenConstructor(JToken product) {
        try {

            // Every read below sits behind CheckIfJTokenExists. When that check fails, the
            // property keeps its default: null, zero or false.
            if (product["id"].CheckIfJTokenExists()) {
                this.id = product["id"].ToObject<string>();
            }

            if (product["base_id"].CheckIfJTokenExists()) {
                this.baseID = product["base_id"].ToObject<string>();
            }

            if (product["credits"].CheckIfJTokenExists()) {
                this.credits = product["credits"].ToObject<long>();
            }

            if (product["image"].CheckIfJTokenExists()) {
                this.imageUri = product["image"].ToObject<string>();
            }
            

            if (product["credits_before"].CheckIfJTokenExists()) {
                // The value is read as an int and widened into the long property, so a value
                // outside the int range throws and the whole product fails.
                creditsBefore = product["credits_before"].ToObject<int>();
            }
            
            if (product["bonus_cash"].CheckIfJTokenExists()) {
                bonusCash = product["bonus_cash"].ToObject<long>();
            }

            if (product["steam_price_text"].CheckIfJTokenExists()) {
                steamPriceString = product["steam_price_text"].ToObject<string>();
            }

            if (product["before_pack_steam_price_text"].CheckIfJTokenExists()) {
                steamBeforePriceString = product["before_pack_steam_price_text"].ToObject<string>();
            }

            if (product["before_pack_steam_price"].CheckIfJTokenExists()) {
                // Prices are read as decimal, so a value like 4.99 keeps its exact digits instead
                // of becoming a binary float.
                steamBeforePrice = product["before_pack_steam_price"].ToObject<decimal>();
            }

            if (product["steam_price"].CheckIfJTokenExists()) {
                steamPrice = product["steam_price"].ToObject<decimal>();
            }
            
            
            // Starter and special packs both read before_price_pack, each into its own field. A
            // product carrying both keys therefore gets the same id in both fields.
            if (product["starter_pack"].CheckIfJTokenExists()) {
                isStarterPack = product["starter_pack"].ToObject<bool>();
                if (product["before_price_pack"].CheckIfJTokenExists()) {
                    starterPackBeforeId = product["before_price_pack"].ToObject<string>();
                }
            }
            
            // Unlike starter_pack, this key's value is never read. isSpecialPack becomes true
            // whenever the check passes.
            if (product["special_pack"].CheckIfJTokenExists()) {
                isSpecialPack = true;
                
                if (product["before_price_pack"].CheckIfJTokenExists()) {
                    specialPackBeforeId = product["before_price_pack"].ToObject<string>();
                }

                // save_percent goes into savePercent. savingPercent is not assigned by this
                // method.
                if (product["save_percent"].CheckIfJTokenExists()) {
                    savePercent = product["save_percent"].ToObject<int>();
                }
                
                if (product["header_i2l"].CheckIfJTokenExists()) {
                    specialPackHeaderI2L = product["header_i2l"].ToObject<string>();
                }
                
                if (product["header_fallback"].CheckIfJTokenExists()) {
                    specialPackHeaderFallback = product["header_fallback"].ToObject<string>();
                }

                if (product["show_one_time_only_header"].CheckIfJTokenExists()) {
                    specialPackOneTimeOnly = product["show_one_time_only_header"].ToObject<bool>();
                }
                
                if (product["one_time_offer_i2l"].CheckIfJTokenExists()) {
                    specialPackOneTimeHeaderI2l = product["one_time_offer_i2l"].ToObject<string>();
                }
            }

            


            // HasValues also requires child tokens, so a bonus_training given as an empty object
            // {} leaves bonusTraining false and its fields unread.
            if (product["bonus_training"].CheckIfJTokenExists() && product["bonus_training"].HasValues) {
                var bonusTrainingToken = product["bonus_training"];

                bonusTraining = true;
                
                if (bonusTrainingToken["type"].CheckIfJTokenExists()) {
                    bonusTrainingType = bonusTrainingToken["type"].ToObject<int>();
                }
                
                if (bonusTrainingToken["text"].CheckIfJTokenExists()) {
                    bonusTrainingText = bonusTrainingToken["text"].ToObject<string>();
                }
                
                if (bonusTrainingToken["text_i2l"].CheckIfJTokenExists()) {
                    bonusTrainingTextI2L = bonusTrainingToken["text_i2l"].ToObject<string>();
                }
            }

            // Booster bonus follows the same rule: an empty object sets nothing. When present,
            // amount becomes bonusBoosterCount.
            if (product["bonus_booster"].CheckIfJTokenExists() && product["bonus_booster"].HasValues) {

                bonusBooster = true;
                
                var bonusToken = product["bonus_booster"];

                if (bonusToken["amount"].CheckIfJTokenExists()) {
                    bonusBoosterCount = bonusToken["amount"].ToObject<int>();
                }

                if (bonusToken["text"].CheckIfJTokenExists()) {
                    bonusBoosterText = bonusToken["text"].ToObject<string>();
                }

                if (bonusToken["text_i2l"].CheckIfJTokenExists()) {
                    bonusBoosterTextI2L = bonusToken["text_i2l"].ToObject<string>();
                }
                
                
            }
            
            
            // Player bonus uses the same shape, with rarity read as an int alongside text and
            // text_i2l.
            if (product["bonus_player"].CheckIfJTokenExists() && product["bonus_player"].HasValues) {
                var bonusToken = product["bonus_player"];

                bonusPlayer = true;
                if (bonusToken["rarity"].CheckIfJTokenExists()) {
                    bonusPlayerRarity = bonusToken["rarity"].ToObject<int>();
                }

                if (bonusToken["text"].CheckIfJTokenExists()) {
                    bonusPlayerText = bonusToken["text"].ToObject<string>();
                }

                if (bonusToken["text_i2l"].CheckIfJTokenExists()) {
                    bonusPlayerTextI2L = bonusToken["text_i2l"].ToObject<string>();
                }
            }

            
            if (product["type"].CheckIfJTokenExists()) {
                typeOfProduct = product["type"].ToObject<string>();
                // The test ignores case and looks for gift anywhere in the type. For example,
                // "SpecialGiftPack" lowercases to "specialgiftpack" and sets isGift.
                if (typeOfProduct == "gift" || typeOfProduct.ToLower().Contains("gift")) {
                    this.isGift = true;
                }
            }


            return true;
        } catch (Exception e) {
            // Only the stack trace is logged, not the exception message. Control then falls
            // through to return false.
            Debug.LogError("Construct FMUProduct error " + e.StackTrace);
        }

        return false;
    }
}
