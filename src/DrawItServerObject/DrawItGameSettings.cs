/*
 * Serializable settings object extending GameSettings, split into nested groups for gameplay,
 * level completion, gatcha, tutorial, ads, AI, characters and level-up results. CanvasWidget reads
 * gameplay.skipFlashTimer and gameplay.allowVideoRewardForSkip, and CurrencyButtons reads
 * gameplay.highClearSkipButtons, each through
 * DrawItGameSettingsManager.Instance.GetGameSettings().
 */
using LanneVik;
using UnityEngine;

namespace DrawItServerObject{
    [System.Serializable]
    public class DrawItGameSettings : GameSettings{

        public string noAdsClientID;

        public GameplaySettings gameplay;
        public LevelCompleteSettings levelCompleteSettings;

        public GatchaSettings gatchaSettings;
        /// <summary>
        /// Tutorial and ads groups start as new instances, so their defaults exist before any data
        /// replaces them.
        /// </summary>
        public DrawItGameSettings.TutorialSettings tutorialSettings = new DrawItGameSettings.TutorialSettings();
        public DrawItGameSettings.AdsSettings adsSettings = new DrawItGameSettings.AdsSettings();

        public AISettings aiSettings;
        public CharacterSettings characterSettings;
        public LevelUpResultsSettings levelUpResultsSettings;

        [System.Serializable]
        public class AdsSettings
        {
            public float RewardVideoTime;
            public float InterstitialAdsTime;
            public float TapTapInterstitialAdsTime;
        }

        [System.Serializable]
        public class AISettings
        {
            public int[] defaultScoreQueue;
            public int minScoreForQueue;
            public int maxScoreForQueue;

            public int minSpreadForAI;
            public int maxSpreadForAI;

            public int scoreQueueLength;

            public AIControl[] aIControls;

            public AIRandomChanceSettings aiRandomChance;


            [System.Serializable]
            public class AIControl
            {
                public float timeMultiplier;
                public float startDelay;
                public float endDelay;
                public float skipDelay;
                public float strokeDelay;
                public float decisionMinPercent;
                public float decisionMaxPercent;

                public float percentageToSkip;
                public float percentageToClear;

            }

            [System.Serializable]
            public class AIRandomChanceSettings
            {
                public int minNumberOfGames;
                public int chanceOfWorseAI;
                public int chanceOfBetterAI;
            }
        }

        [System.Serializable]
        public class CharacterSettings
        {
            public bool showPencilInGame;
            public bool kingPencilColorBlack;
            public bool aiDrawInColor;
        }

        [System.Serializable]
        public class GameplaySettings
        {
            public bool useRounds;
            public bool singleWordOption;
            public bool showAIScores;
            public long gameDuration;
            public long findingPlayersScreenDuration;
            /// <summary>
            /// When true and the skip balance is at or below zero, CanvasWidget offers a rewarded
            /// video instead of a paid skip.
            /// </summary>
            public bool allowVideoRewardForSkip;
            public string[] findingPlayersTips;
            /// <summary>
            /// CanvasWidget divides this by 1000 with long division and waits that many seconds
            /// between skip flashes, so 999 gives no wait.
            /// </summary>
            public long skipFlashTimer;
            /// <summary>
            /// CurrencyButtons picks the large skip button's animator when this is set.
            /// </summary>
            public bool highClearSkipButtons; // Increase the Clear and Skip Button Sizes
        }

        [System.Serializable]
        public class GatchaSettings
        {
            public int[] costs;
            public int showFTUEEveryXCanAfford;
            public int videoForCoins;
        }

        /// <summary>
        /// Defaults apply when the data omits them: 2 for numGuesses and 20000 for timeLimit.
        /// </summary>
        [System.Serializable]
        public class TutorialSettings
        {
            public int numGuesses = 2;
            public long timeLimit = 20000; 
        }

        [System.Serializable]
        public class LevelUpResultsSettings
        {
            public float continueButtonDelay;
            public bool autoEquipCharacter;
        }

        [System.Serializable]
        public class LevelCompleteSettings
        {
            public int showSkipsOfferThreshold;
            public int skipsReward;
            public int skipRewardAfterYNotPressed;
            /// <summary>
            /// Example: with skipsReward 3 and an increase count of 2, one decline makes the next
            /// offer 5 skips.
            /// </summary>
            public int skipOfferIncreaseCount;   //how many extra skips to add to reward amount each time it is declined
            public float continueButtonDelay;
            public long continueButtonDelayMilliseconds;
            public int initialScore;
            public int[] positionScore;
            public float scoreModifier;
            public int playerPositionInTieMode;
            /// <summary>
            /// Both scalars default to 1, which leaves a value unchanged if it is multiplied by
            /// them.
            /// </summary>
            public float scoreScalar = 1f;
            public float xpScalar = 1f;
        }
    }
}
