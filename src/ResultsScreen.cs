/*
 * Shows the end-of-round results for the player and three AI opponents and pays out the player's
 * rewards. Awake ranks the four scores using a tie rule chosen in game settings and fills the four
 * result rows. It also records the player's coins, raw points and 1-based position, and chooses
 * between an extra-skips offer and a double-coins offer. The player leaves by continuing or by a
 * rewarded video whose finish event is routed by its tag string to one of two handlers; every
 * route pays coins and ends in TransitionToHomeScreen. XP is paid through an animation-event chain
 * ending in AwardXP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;
using Core.Utils;
using Core.Audio;
using Core.XP;
using Core.Localisation;
using System;
using Assests.SDKManager.Scripts.Services.Ads;
using Evrario;
using Evrario.Market;
using Assests.SDKManager.Scripts.Services.Analytics;
using Assests.SDKManager.Scripts.Services.Extentions;

public class ResultsScreen : UI.Screen
{
    private const string DOUBLE_COINS = "DOUBLE_COINS_RESULTS";
    private const string EXTRA_SKIPS = "EXTRA_SKIPS";
    private const string ANIM_RESULTSSCREENINTRO = "ResultsScreenIntro";
    private const string ANIM_LEVELUPCURTAINSIN = "LevelUpCurtainsIn";
    private const string ANIM_XPIN = "XPIn";
    private const string ANIM_XPOUT = "XPOut";
    /// <summary>
    /// One competitor's entry in the ranking. Awake gives id 1 to the player and 2 to 4 to the AI
    /// opponents. The comparators use id to recognise an entry being compared with itself.
    /// </summary>
    public struct ScoreCont
    {
        public int score;
        public string nameOf;
        public bool isPlayer;
        public int id;
        public ScoreCont(int _score, string _name, bool _isPlayer, int _id)
        {
            score = _score;
            nameOf = _name;
            isPlayer = _isPlayer;
            id = _id;
        }
    }
    public Text m_firstPlaceName;
    public Text m_firstPlacePoints;
    public Text m_firstPlaceCoins;
    public Text m_firstPlaceBonus;
    public Image m_firstPlaceBG;

    public Text m_secondPlaceName;
    public Text m_secondPlacePoints;
    public Text m_secondPlaceCoins;
    public Text m_secondPlaceBonus;
    public Image m_secondPlaceBG;

    public Text m_thirdPlaceName;
    public Text m_thirdPlacePoints;
    public Text m_thirdPlaceCoins;
    public Text m_thirdPlaceBonus;
    public Image m_thirdPlaceBG;

    public Text m_forthPlaceName;
    public Text m_forthPlacePoints;
    public Text m_forthPlaceCoins;
    public Text m_forthPlaceBonus;
    public Image m_forthPlaceBG;

    public Animator m_firstTrophy;
    public Animator m_secondTrophy;
    public Animator m_thirdTrophy;
    public Animator m_forthTrophy;

    public GameObject m_skipsOfferButtonObject;
    public GameObject m_doubleOfferButtonObject;
    public Text m_continueButtonText;
    public Text m_playerEarnings;
    public Text m_skipRewardText;

    public Color m_playerColour;
    public Color m_aiColour;
    public GameObject m_fanfareObject;

    /// <summary>
    /// Built and sorted once in Awake, best score first, so index i holds position i + 1. m_score
    /// refers to this same list.
    /// </summary>
    private List<ScoreCont> score = new List<ScoreCont>();

    /// <summary>
    /// Set only when the skips video pays out, so TransitionToHomeScreen does not count the shown
    /// skip offer as passed up.
    /// </summary>
    private bool m_skipsPressed = false;

    private bool m_skipOffered = false;

    private int m_skipsOffered = 0;

    /// <summary>
    /// 1-based rank of the player, set by whichever row in Awake holds the player entry.
    /// OnContinuePressed indexes the sorted list with this value minus one.
    /// </summary>
    private int playerPosition;

    private int Draws;

    private List<ScoreCont> m_score;
    /// <summary>
    /// Coins for the player's own row, paid once by AwardCoins and twice by the double-coins video.
    /// m_playerPointsToAward is the player's raw drawing score, which AwardXP converts to XP.
    /// </summary>
    private int m_playerCoinsEarned;
    private int m_playerPointsToAward;

    /// <summary>
    /// Adds the position bonus and initialScore to points × scoreModifier, scales the sum, then
    /// rounds. For example, bonus 10, initial 5, 20 points, modifier 2 and scalar 1.2 give (10 + 5
    /// + 40) × 1.2 = 66. The row text and the player's payout both use this formula.
    /// </summary>
    public static int GetScore(int pos, int points)
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        float totalScore = GetPosBonus(pos) + gameSettings.levelCompleteSettings.initialScore + (points * gameSettings.levelCompleteSettings.scoreModifier);
        totalScore *= gameSettings.levelCompleteSettings.scoreScalar;
        return Mathf.RoundToInt(totalScore);
    }
    /// <summary>
    /// Takes a 1-based position and reads positionScore at the 0-based index, so position 1 reads
    /// element 0. A position of 0, or one past the array length, throws.
    /// </summary>
    public static int GetPosBonus(int pos)
    {
        pos--;
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        float score = gameSettings.levelCompleteSettings.positionScore[pos];
        return Mathf.RoundToInt(score);
    }

    /// <summary>
    /// Converts drawing points to XP as points × xpModifier × xpScalar, rounded before XPManager
    /// receives it. For example, 40 points with modifier 0.5 and scalar 2 give 40 XP.
    /// </summary>
    private void AwardXP(int points)
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        float xpReward = points * gameSettings.xpSystemSettings.xpModifier;
        xpReward *= gameSettings.levelCompleteSettings.xpScalar;
        XPManager.Instance.GiveXP(Mathf.RoundToInt(xpReward));
    }

    /// <summary>
    /// XP is not granted at the moment of this event but only when PlayAnimation invokes
    /// StartXPFillCallback for the XPIn animation.
    /// </summary>
    public void AnimEventAwardXP()
    {
        m_uiAnimator.PlayAnimation(ANIM_XPIN, StartXPFillCallback);
    }

    private void StartXPFillCallback()
    {
        AwardXP(m_playerPointsToAward);
    }

    public void XPBarFillFinishedFill()
    {
        m_uiAnimator.PlayAnimation(ANIM_XPOUT);
    }

    protected override void Awake()
    {
        base.Awake();

        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

        score.Add(new ScoreCont(GameScores.playerScore, SaveDataManager.GetString("PLAYER_NAME", string.Empty), true, 1));
        score.Add(new ScoreCont(GameScores.ai1Score, GameScores.ai1Name, false, 2));
        score.Add(new ScoreCont(GameScores.ai2Score, GameScores.ai2Name, false, 3));
        score.Add(new ScoreCont(GameScores.ai3Score, GameScores.ai3Name, false, 4));

        // Tie mode 0 ranks the player below AI entries with the same score, and mode 1 ranks the
        // player above them. Any other value settles each player-versus-AI tie at random.
        if (gameSettings.levelCompleteSettings.playerPositionInTieMode == 0)
        {
            score.Sort(SortByScoreLoseTie);
        }
        else if (gameSettings.levelCompleteSettings.playerPositionInTieMode == 1)
        {
            score.Sort(SortByScoreWinTie);
        }
        else
        {
            score.Sort(SortByScoreRandomTie);
        }


        // Each row below shows name, points, coins and the "+" position bonus. Only the row
        // holding the player gets the player colour, its trophy animator and the player's payout
        // fields; the fanfare plays only for first place.
        m_score = score;
        m_firstPlaceName.text = score[0].nameOf;
        m_firstPlacePoints.text = score[0].score.ToString();
        m_firstPlaceCoins.text = GetScore(1, score[0].score).ToString();
        m_firstPlaceBonus.text = "+" + GetPosBonus(1).ToString();

        if (score[0].isPlayer)
        {
            m_firstTrophy.enabled = true;

            m_playerCoinsEarned = GetScore(1, score[0].score);
            m_firstPlaceBG.color = m_playerColour;
            m_playerPointsToAward = score[0].score;
            m_fanfareObject.SetActive(true);
            AudioManager.Instance.PlayOneShot(AudioClips.FANFARE);
            playerPosition = 1;
        }
        else
        {
            m_firstPlaceBG.color = m_aiColour;
        }

        m_secondPlaceName.text = score[1].nameOf;
        m_secondPlacePoints.text = score[1].score.ToString();
        m_secondPlaceCoins.text = GetScore(2, score[1].score).ToString();
        m_secondPlaceBonus.text = "+" + GetPosBonus(2).ToString();

        if (score[1].isPlayer)
        {
            m_playerCoinsEarned = GetScore(2, score[1].score);
            m_secondTrophy.enabled = true;
            m_secondPlaceBG.color = m_playerColour;
            m_playerPointsToAward = score[1].score;
            playerPosition = 2;
        }
        else
        {
            m_secondPlaceBG.color = m_aiColour;
        }

        m_thirdPlaceName.text = score[2].nameOf;
        m_thirdPlacePoints.text = score[2].score.ToString();
        m_thirdPlaceCoins.text = GetScore(3, score[2].score).ToString();
        m_thirdPlaceBonus.text = "+" + GetPosBonus(3).ToString();

        if (score[2].isPlayer)
        {
            m_thirdTrophy.enabled = true;
            m_playerCoinsEarned = GetScore(3, score[2].score);
            m_thirdPlaceBG.color = m_playerColour;
            m_playerPointsToAward = score[2].score;
            playerPosition = 3;
        }
        else
        {
            m_thirdPlaceBG.color = m_aiColour;
        }

        m_forthPlaceName.text = score[3].nameOf;
        m_forthPlacePoints.text = score[3].score.ToString();
        m_forthPlaceCoins.text = GetScore(4, score[3].score).ToString();
        m_forthPlaceBonus.text = "+" + GetPosBonus(4).ToString();

        if (score[3].isPlayer)
        {
            m_playerCoinsEarned = GetScore(4, score[3].score);
            m_forthTrophy.enabled = true;
            m_forthPlaceBG.color = m_playerColour;
            m_playerPointsToAward = score[3].score;
            playerPosition = 4;
        }
        else
        {
            m_forthPlaceBG.color = m_aiColour;
        }

        m_playerEarnings.text = m_playerCoinsEarned.ToString();

        // The skip offer replaces the double-coins offer when the skip balance is at or below the
        // threshold, so only one of the two buttons is shown.
        int skipCount = Core.Utils.MonoSingleton<BankManager>.Instance.GetCurrencyBalance("skip");
        if (skipCount <= gameSettings.levelCompleteSettings.showSkipsOfferThreshold)
        {
            m_skipsOfferButtonObject.SetActive(true);
            m_doubleOfferButtonObject.SetActive(false);
            int skipsPassed = SaveDataManager.GetInt("SKIPS_PASSED", 0);
            Debug.Log("当前跳过次数小于2_skipsPassed     " + skipsPassed);
            // SKIPS_PASSED counts shown skip offers left untaken, and TransitionToHomeScreen
            // increments it. Once it reaches skipOfferIncreaseCount the counter resets and this
            // offer pays skipRewardAfterYNotPressed instead. For example, with a count of 3, the
            // offer shown after three refusals pays the alternative reward.
            if (skipsPassed >= gameSettings.levelCompleteSettings.skipOfferIncreaseCount)
            {
                SaveDataManager.SetInt("SKIPS_PASSED", 0);
                m_skipsOffered = gameSettings.levelCompleteSettings.skipRewardAfterYNotPressed;
            }
            else
            {
                m_skipsOffered = gameSettings.levelCompleteSettings.skipsReward;
            }
            // m_skipsOffered is the only format argument passed to the localised button text.
            m_skipRewardText.text = string.Format(TextManager.Get("ResultsScreen.SkipButton"), m_skipsOffered);
            m_skipOffered = true;
        }
        else
        {
            m_skipsOfferButtonObject.SetActive(false);
            m_doubleOfferButtonObject.SetActive(true);
        }

        IncreaseGamesPlayed();

        SetChallengeComplete();

        // The continue text stays hidden until ShowContinueButton's delay ends or
        // WillShowLevelUpPopup reveals it early.
        m_continueButtonText.enabled = false;

        StartCoroutine(ShowContinueButton());

        AudioManager.Instance.Stop(3);
        // Both handlers listen to the same static event, and each ignores tags other than its own.
        // OnDestroy removes them so the static event holds no reference to a destroyed screen.
        Assests.SDKManager.Scripts.Services.Ads.AdManager.AdRewardVideoFinished += OnExtraCoinsPressedVideo;
        Assests.SDKManager.Scripts.Services.Ads.AdManager.AdRewardVideoFinished += OnExtraSkipsPressedVideo;
    }

    public void WillShowLevelUpPopup()
    {
        m_continueButtonText.enabled = true;
    }

    private IEnumerator ShowContinueButton()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // The setting is in milliseconds, and dividing by 1000 as a double gives seconds; for
        // example, 1500 becomes 1.5 s.
        yield return new WaitForSeconds((float)(gameSettings.levelCompleteSettings.continueButtonDelayMilliseconds / 1000d));
        m_continueButtonText.enabled = true;
    }

    private void IncreaseGamesPlayed()
    {
        int gamesPlayed = SaveDataManager.GetInt("GAMES_PLAYED", 0);
        gamesPlayed++;
        SaveDataManager.SetInt("GAMES_PLAYED", gamesPlayed);
    }

    /// <summary>
    /// Pays the base coins once and leaves the screen. It then reports level, coin balance, owned
    /// packs, the player's points, skips and clears used, and rank. An interstitial is shown only
    /// if one is already ready.
    /// </summary>
    public void OnContinuePressed()
    {
        AwardCoins();
        TransitionToHomeScreen();

        var dic = new Dictionary<string, string>();
        dic.Add("Levels", XPManager.Instance.GetLevel().ToString());
        dic.Add("Coins", Core.Utils.MonoSingleton<BankManager>.Instance.GetCurrencyBalance("coin").ToString());
        dic.Add("Words", SaveDataManager.GetInt("ownsPacks", 0).ToString());
        // playerPosition is 1-based, so subtracting one gives the player's entry in the sorted
        // list.
        dic.Add("Draw", score[playerPosition - 1].score.ToString());
        dic.Add("Skip", GameScreen.ANALYTICS_SKIPS_USED.ToString());
        dic.Add("Erase", GameScreen.ANALYTICS_CLEARS_USED.ToString());
        dic.Add("Rank", "Rank" + playerPosition);
        Debug.Log(dic["Levels"] + "  " + dic["Coins"] + "   " + dic["Words"]);
        Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AnalyticsManager>.Instance.UpLoadTDEvent("LevelPass", dic);

        AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
        if (Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.IsInterstitialAdReady)
        {
            Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.ShowInterstitialAd("Continue");
        }
    }

    /// <summary>
    /// Shows a rewarded video tagged "OnExtraSkipsPressed", and OnExtraSkipsPressedVideo pays only
    /// for that tag. If no video is ready, the no-connection popup is shown and nothing is paid.
    /// </summary>
    public void OnExtraSkipsPressed()
    {
        if (Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.IsRewardVideoAdReady)
        {
            Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.ShowRewardedAd("OnExtraSkipsPressed");
        }
        else
        {
            PopupBase.ShowPopup<PopUpNoConnection>("Prefabs/PopUps/PopUpNoConnection");
        }
    }

    /// <summary>
    /// The skips video pays the skips and also the base coins, and the offer counts as taken. It
    /// restores the listener volume to 1 before leaving.
    /// </summary>
    public void OnExtraSkipsPressedVideo(string s)
    {
        if (s == "OnExtraSkipsPressed")
        {
            m_skipsPressed = true;
            AwardSkips();
            AwardCoins();
            AudioListener.volume = 1;
            TransitionToHomeScreen();

            AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);


            var dic = new Dictionary<string, string>();
            dic.Add("Levels_" + XPManager.Instance.GetLevel().ToString(), "Skips");
            Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AnalyticsManager>.Instance.UpLoadTDEvent("Reward_Video", dic);
        }
    }

    /// <summary>
    /// Same pattern as the skips offer, using the tag "OnExtraCoinsPressed".
    /// </summary>
    public void OnExtraCoinsPressed()
    {
        if (Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.IsRewardVideoAdReady)
        {
            Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.ShowRewardedAd("OnExtraCoinsPressed");
        }
        else
        {
            PopupBase.ShowPopup<PopUpNoConnection>("Prefabs/PopUps/PopUpNoConnection");
        }
    }

    public void OnExtraCoinsPressedVideo(string s)
    {
        if (s == "OnExtraCoinsPressed")
        {
            // Two separate transactions of m_playerCoinsEarned double the payout. m_skipOffered is
            // false on this path because the double button shows only when the skip offer does
            // not, so SKIPS_PASSED is untouched.
            AwardCoins();
            AwardCoins();
            AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
            TransitionToHomeScreen();
        }
    }
 

    /// <summary>
    /// Every exit from this screen passes through here. When the skip offer was shown and not taken,
    /// the counter that Awake checks is increased.
    /// </summary>
    private void TransitionToHomeScreen()
    {

        Core.Utils.MonoSingleton<SaveDataManager>.Instance.Save(false);

        if (!m_skipsPressed && m_skipOffered)
        {
            int skipsPassed = SaveDataManager.GetInt("SKIPS_PASSED", 0);
            skipsPassed++;
            SaveDataManager.SetInt("SKIPS_PASSED", skipsPassed);
        }
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);

    }

    private void AwardCoins()
    {
        Core.Utils.MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction("coin", m_playerCoinsEarned, "results_coins");
    }

    private void AwardSkips()
    {
        Core.Utils.MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction("skip", m_skipsOffered, "results_skips");
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(PlayBackgroundMusic());
    }

    private IEnumerator PlayBackgroundMusic()
    {
        yield return new WaitForSeconds(2f);
        AudioManager.Instance.Play(AudioClips.MENU_MUSIC, 1);
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        AdManager.AdRewardVideoFinished -= OnExtraCoinsPressedVideo;
        AdManager.AdRewardVideoFinished -= OnExtraSkipsPressedVideo;
    }

    /// <summary>
    /// Orders higher scores first. On equal scores the player sorts ahead of an AI entry, while two
    /// tied AI entries compare as equal and List.Sort need not keep their order. For example,
    /// player 30 and AIs 30, 50 and 10 rank as 50, player, 30, 10.
    /// </summary>
    public static int SortByScoreWinTie(ScoreCont p1, ScoreCont p2)
    {
        if (p1.id == p2.id)
        {
            return 0;
        }
        if (p1.score > p2.score)
        {
            return -1;
        }
        else if (p1.score < p2.score)
        {
            return 1;
        }
        else
        {
            if (p1.isPlayer)
            {
                return -1;
            }
            else if (p2.isPlayer)
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Mirror of SortByScoreWinTie: on equal scores the player sorts after the AI entry, so the
    /// same example ranks 50, 30, player, 10.
    /// </summary>
    public static int SortByScoreLoseTie(ScoreCont p1, ScoreCont p2)
    {
        if (p1.id == p2.id)
        {
            return 0;
        }
        if (p1.score > p2.score)
        {
            return -1;
        }
        else if (p1.score < p2.score)
        {
            return 1;
        }
        else
        {
            if (p1.isPlayer)
            {
                return 1;
            }
            else if (p2.isPlayer)
            {
                return -1;
            }
        }
        return 0;
    }

    /// <summary>
    /// A player-versus-AI tie is settled by a new Random.value draw on each comparison.
    /// AI-versus-AI ties compare as equal.
    /// </summary>
    public static int SortByScoreRandomTie(ScoreCont p1, ScoreCont p2)
    {
        if (p1.id == p2.id)
        {
            return 0;
        }
        if (p1.score > p2.score)
        {
            return -1;
        }
        else if (p1.score < p2.score)
        {
            return 1;
        }
        else
        {
            bool playerIsBest = UnityEngine.Random.value < 0.5f;
            if (p1.isPlayer)
            {
                return playerIsBest ? -1 : 1;
            }
            else if (p2.isPlayer)
            {
                return playerIsBest ? 1 : -1;
            }
        }
        return 0;
    }

    private void SetChallengeComplete()
    {
        int challengesCompleted = SaveDataManager.GetInt("CHALLENGES_COMPLETED", 0);
        challengesCompleted++;
        SaveDataManager.SetInt("CHALLENGES_COMPLETED", challengesCompleted);
    }
}
