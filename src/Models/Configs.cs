/*
 * Holds the data types for the game config and the player's saved state. HintBundle describes one
 * hint pack offered for sale. Level and World carry the puzzle content, while UserData holds the
 * player's progress, flags and counters. Members marked JsonIgnore are left out of JSON
 * (de)serialization, so their values have to be set in code.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Words.Extensions;

namespace Models
{
    public class HintBundle
    {
        public int HintAmount;
        public string ProductIdentifier;
        public HintPurchaseType PurchaseType;
        public string LocalizedPrice;
        public double Price;
        public string CurrencyCode;

        /// <summary>
        /// This overload treats the float as a euro price and formats it with two decimals and a
        /// euro sign, so 1.5 shows as "1.50 €" with the current culture's decimal separator. It
        /// also uses the float as the numeric Price.
        /// </summary>
        public HintBundle (string identifier, int amount, float euroPrice, string currencyCode) : 
        this(identifier, amount, String.Format("{0:0.00} €",euroPrice), euroPrice, HintPurchaseType.Payment, currencyCode) {}
        public HintBundle (string identifier, int amount, string localizedPrice, double price, string currencyCode) :
        this(identifier, amount, localizedPrice, price, HintPurchaseType.Payment, currencyCode) {}
        /// <summary>
        /// Every overload ends here, and the payment type is used unless this constructor is called
        /// directly. The currency code defaults to null.
        /// </summary>
        public HintBundle (string identifier, int amount, string localizedPrice, double price, HintPurchaseType purchaseType, string currencyCode = null)
        {
            HintAmount = amount;
            LocalizedPrice = localizedPrice;
            Price = price;
            PurchaseType = purchaseType;
            ProductIdentifier = identifier;
            CurrencyCode = currencyCode;
        }
    }

    [Serializable]
    public class Level
    {
        public Level()
        {
            // Constructor needs to set default for array attributes.
            Words = new string[0];
            // The arrays start empty, not null, so a level whose JSON leaves them out can still be
            // iterated.
            Grid = new string[0][];
        }

        public string[] Words { get; set; }
        public string[][] Grid { get; set; }
        public int PointsAward { get; set; }

        [JsonIgnore]
        public int World { get; set; }
        [JsonIgnore]
        public int Index { get; set; }
        public string Id { get; set; }
        public int HintsAward { get; set; }

        [JsonIgnore]
        public string DisplayName { get { return string.Format("{0}", Index + 1); }}
    }


    public class LocalizedGameConfigs
    {
        public GameConfiguration[] LocalizedConfigs;

        public LocalizedGameConfigs()
        {

        }
    }

    public class UserData
    {
        public UserData()
        {
        }

        public bool TriedToLogin { get; set; }

        public bool FinishedTutorial { get; set; }
        public bool HasBillingEnabled { get; set; }

        public int HasReachedDeadEndCount { get; set; }
        /// <summary>
        /// Keyed by the level Index as a string, with entries added on a level's first
        /// finished-level banner.
        /// </summary>
        public Dictionary<string, bool> ShowedRewardForLevel = new Dictionary<string, bool>();
        public bool HasSharedOnFacebook { get; set; }
        public bool HasSharedOnTwitter { get; set; }
        public bool HasShowedSharingTutorial { get; set; }

        public bool UserHasRatedApp { get; set; }
        public bool HaveAskedToRatedApp { get; set; }
        public bool ShouldAskAgainForFeedback { get; set; }

        public int HighestPlayedLevel { get; set; }
        public int LastUnlockedLevel { get; set; }

        public bool AskedForNotifictions { get; set; }
        public bool AllowedNotifications { get; set; }
        public int FoundWordsCount { get; set; }
        public int Points { get; set; }
        public int Hints { get; set; }
        public int ConfigExperiment { get; set; }
        public int PointsExperiment { get; set; }
        public int SolvedBy { get; set; }
        public double SolvedByDeltaRatio { get; set; }
        public DateTime NotificationsScheduledDate { get; set; }

    }

    public class World
    {
        public World()
        {
            // Constructor needs to set default for array attributes.
            Levels = new Level[0];
        }

        public string Name { get; set; }
        public Level[] Levels { get; set; }
        public int PointsAward { get; set; }
        public int HintsAward { get; set; }
        public string AwardDescription { get; set; }
        [JsonIgnore]
        public int Index { get; set; }
        public string TerrySprite { get; set; }
    }
}
