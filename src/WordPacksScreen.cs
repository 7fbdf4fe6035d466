/*
 * Runs the word pack prize carousel. Awake picks a prize and fills the cells; a spin plays a
 * random carousel animation; the animation events then show the prize celebration and either offer
 * one more spin or return to the start screen. The first spin costs coins, or nothing when
 * IsVipPackDue is true, while the extra spin and the claim of a VIP prize go through a rewarded ad
 * whose finished event calls StartSpinAndAward. m_usedFirstSpin marks the extra-spin stage and
 * changes both the prize choice and where the award code is saved.
 */
using System.Collections.Generic;
using Assests.SDKManager.Scripts.Services.Extentions;
using LanneVik;
using UI;
using UnityEngine;
using UnityEngine.UI;
using DrawItServerObject;

using Popup = Core.Utils.PopupBase;

public class WordPacksScreen : UI.Screen
{
    #region constants

    private const string REWARD_AD_SPIN = "SPIN";

    private const string ANIM_CAROUSEL_SPIN01 = "Carousel-Spin01";
    private const string ANIM_CAROUSEL_SPIN02 = "Carousel-Spin02";
    private const string ANIM_CAROUSEL_SPIN03 = "Carousel-Spin03";
    private const string ANIM_DEFAULT = "Default";

    #endregion

    #region members

    [SerializeField]
    private GameObject m_spinAdsObject;
    [SerializeField]
    private Text m_SpinText;
    [SerializeField]
    private GameObject m_closeButtonObject;
    [SerializeField]
    private Transform m_cellsTransform;
    [SerializeField]
    private WordPackGatchaCell m_cellWinner;
    [SerializeField]
    private Button m_spinButton;
    [SerializeField]
    private WordUnlockedCelebration m_wordUnlockedCelebration;
    [SerializeField]
    private UIAnimator m_carouselAnimator;
    [SerializeField]
    private Text m_wordsAvailable;
    [SerializeField]
    private Color[] m_commonColors;
    [SerializeField]
    private Color m_rareColor;
    [SerializeField]
    private GridPacksOwned m_gridPacksOwned;

    /// <summary>
    /// Inventory code of the prize picked by ConfigureAllCells; StartSpinAndAward awards it, and it
    /// is saved to PlayerPrefs when the spin animation ends.
    /// </summary>
    public string m_wordPackInvCodeToWin;
    /// <summary>
    /// Holds a VIP prize code from the spin that won it until the rewarded ad that awards it,
    /// because ConfigureAllCells replaces m_wordPackInvCodeToWin in between.
    /// </summary>
    public string m_oldWordPackInvCodeToWin;
    public string m_wordPackRarityVipIDToWin;
    /// <summary>
    /// Set when a spin lands on a VIP prize; it changes the button text to GET and sends the next
    /// ad to OnVipSpinPressed.
    /// </summary>
    public bool m_usedVipFirstSpin;
    /// <summary>
    /// False for the first spin of the visit; CelebrationAnimFinished sets it before offering the
    /// extra spin.
    /// </summary>
    private bool m_usedFirstSpin;
    public string RARITY_COMMON { get; private set; }

    #endregion

    #region unity events

    protected override void Awake()
    {
        base.Awake();
        ConfigureAllCells();

        m_gridPacksOwned.Configure();
        Core.Utils.SaveDataManager.SetBool("GACHA_FTUE_SEEN", true);
        BackgroundManager.Instance.TurnBackgroundOff();
        // The two strings passed to ShowRewardedAd in OnSpinPressed are the two that
        // StartSpinAndAward acts on.
        Assests.SDKManager.Scripts.Services.Ads.AdManager.AdRewardVideoFinished += StartSpinAndAward;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Assests.SDKManager.Scripts.Services.Ads.AdManager.AdRewardVideoFinished -= StartSpinAndAward;
        BackgroundManager.Instance.TurnBackgroundOn();
    }

    public static bool HasEnoughItemsForGatcha()
    {
        //判断 局内是否可以获取 word_packs 最基本的
        List<LanneVik.InventoryItem> itemList =
            Evrario.Market.InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
        // Returns true as soon as one unowned common or special pack is found; an empty list, or
        // one where all such packs are owned, gives false.
        foreach (LanneVik.InventoryItem item in itemList)
        {
            if (Evrario.Market.InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
            {
                continue;
            }
            if (item.itemRarityID == "drawit_item_rarity_common_pack" ||
                item.itemRarityID == "drawit_item_rarity_special_pack")
            {
                return true;
            }
        }
        return false;
    }

    public static void GetWordPacksOwnedAndTotal(ref int owns, ref int total)
    {
        List<LanneVik.InventoryItem> itemList =
            Evrario.Market.InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
        // Both counters are reset before counting, so the values passed in are overwritten; every
        // item counts toward the total, whatever its rarity.
        total = 0;
        owns = 0;
        for (int i = 0; i < itemList.Count;i++)
        {
            InventoryItem item = itemList[i];
            if (Evrario.Market.InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
            {
                owns += 1;
            }
            total += 1;
        }
    }

    private void ConfigureAllCells()
    {
        List<LanneVik.InventoryItem> itemList =
            Evrario.Market.InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");

        List<LanneVik.InventoryItem> commonInventoryItems = new List<LanneVik.InventoryItem>();
        List<LanneVik.InventoryItem> rareInventoryItems = new List<LanneVik.InventoryItem>();
        m_carouselAnimator.PlayAnimation(ANIM_DEFAULT);

        // numOfPacks and numOfOwns count items of every rarity, while only unowned common and
        // special items become carousel candidates.
        int numOfPacks = 0;
        int numOfOwns = 0;
        int lockedNum = 0;
        foreach (LanneVik.InventoryItem item in itemList)
        {
            if (item.itemRarityID == "drawit_item_rarity_common_pack")
            {
                if (Evrario.Market.InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
                {
                    numOfOwns++;
                }
                else
                {
                    commonInventoryItems.Add(item);
                }
            }
            else if (item.itemRarityID == "drawit_item_rarity_special_pack")
            {
                if (Evrario.Market.InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
                {
                    numOfOwns++;
                }
                else
                {
                    rareInventoryItems.Add(item);
                }
            }
            else if (Evrario.Market.InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
            {
                numOfOwns++;
            }
            numOfPacks++;
        }
        // lockedNum is the unowned count over all rarities; it is compared below with half the
        // cell count.
        lockedNum = numOfPacks - numOfOwns;

        DrawItServerObject.WordPacks.Pack winnerPack = null;
        // The rare prize is tried on the second spin, when no unowned common pack is left, or when
        // IsVipPackDue is true. The common prize is used otherwise or when no rare pack comes back.
        if (m_usedFirstSpin || commonInventoryItems.Count == 0|| WordsManager.Instance.IsVipPackDue())
        {
            // A null rare result falls through to the common getter below.
            winnerPack = WordsManager.Instance.GetFirstRareWordPackForGatchaWin();
        }

        if (winnerPack == null)
        {
            winnerPack = WordsManager.Instance.GetFirstCommonWordPackForGatchaWin();
        }

        // FTV 类型次数达到则奖励VP
        if (WordsManager.Instance.IsVipPackDue())
        {
            // When a VIP pack is due, the prize becomes the VIP item code in place of the pack
            // chosen above, and the winner cell shows that item too.
            m_wordPackInvCodeToWin = WordsManager.Instance.GetWordsItemVip;
        }
        else
        {
            m_wordPackInvCodeToWin = winnerPack.inventoryItemCode;
        }
        LanneVik.InventoryItem wordPackItem = 
            Evrario.Market.InventoryItemManager.Instance.GetInventoryItem(m_wordPackInvCodeToWin);
        // The winning item's VIP rarity is kept so that StartSpinAndAward can tell a VIP prize,
        // which needs an ad, from one that is awarded at once.
        m_wordPackRarityVipIDToWin = wordPackItem.itemRarityVipID;
 
        // For example, with 12 cells the prize leaves the candidates once more than 6 packs are
        // locked, unless it is the last candidate.
        if (lockedNum > m_cellsTransform.childCount / 2 && commonInventoryItems.Count + rareInventoryItems.Count > 1)
        { //如果锁定数量大于总数的50%，则这些包都不应该成为合集中的一员。那么就不用想到，稀有的道具和普通的道具。
            // List.Remove drops the first matching entry and does nothing when no entry matches.
            rareInventoryItems.Remove(wordPackItem);
            commonInventoryItems.Remove(wordPackItem);
        }

        List<LanneVik.InventoryItem> dispList = new List<LanneVik.InventoryItem>();

        //2020.02.06 概率稀有包 32 百分比
        int rareWordPack = Mathf.CeilToInt(m_cellsTransform.childCount * 0.32f);
        int commonWordPack = m_cellsTransform.childCount - rareWordPack;
        // Each pass appends up to rareWordPack rare and commonWordPack common candidates, so with
        // few candidates the same packs repeat across passes and the list can end longer than the
        // cell count.
        while (dispList.Count < m_cellsTransform.childCount)
        {//向列表添加稀有和普通的包
            TryAddPacksToList(commonInventoryItems, rareInventoryItems,
                ref dispList, commonWordPack, rareWordPack);
        }

        dispList.Shuffle<LanneVik.InventoryItem>();

        WordPackGatchaCell[] cells = m_cellsTransform.GetComponentsInChildren<WordPackGatchaCell>();
        // Each cell gets its own random common color; m_rareColor applies only where the item is
        // special.
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].Configure(dispList[i].code, GetRandomCommonColor(), m_rareColor);
        }


        //判断当前是Vip 
        if (WordsManager.Instance.IsVipPackDue())
        {
            m_cellWinner.Configure(WordsManager.Instance.GetWordsItemVip, GetRandomCommonColor(), m_rareColor);
        }
        else
        {
            m_cellWinner.Configure(winnerPack.inventoryItemCode, GetRandomCommonColor(), m_rareColor);
        }

        // Both branches set the ads object from m_usedFirstSpin; only the button label differs,
        // GET after a VIP win and the spin label otherwise.
        if (m_usedVipFirstSpin)
        {
            m_spinAdsObject.SetActive(m_usedFirstSpin);
            m_SpinText.text = Core.Localisation.TextManager.Get("WordPacksScreen.GET");
        }
        else
        {
            m_spinAdsObject.SetActive(m_usedFirstSpin);
            m_SpinText.text = Core.Localisation.TextManager.Get("WordPacksScreen.SpinButton");
        }

        // Closing is offered only in the extra-spin stage, while m_usedFirstSpin is true.
        m_closeButtonObject.SetActive(m_usedFirstSpin);
        // The format string receives the owned and total counts over all word pack rarities, for
        // example 5 and 20.
        m_wordsAvailable.text = 
            string.Format(Core.Localisation.TextManager.Get("HomeScreen.WordsUnlocked"), numOfOwns, numOfPacks);
    }

    private Color GetRandomCommonColor()
    {
        // The int overload of Random.Range excludes the upper bound, so any index from 0 to Length
        // - 1 can come up.
        int index = Random.Range(0, m_commonColors.Length);
        return m_commonColors[index];
    }

    private void TryAddPacksToList(List<LanneVik.InventoryItem> commonInventoryItems, 
        List<LanneVik.InventoryItem> rareInventoryItems,
        ref List<LanneVik.InventoryItem> dispList, int commonPacks, int rarePacks)
    {
        if (rareInventoryItems.Count > 0)
        {
            rareInventoryItems.Shuffle<LanneVik.InventoryItem>();
        }

        if (commonInventoryItems.Count > 0)
        {
            commonInventoryItems.Shuffle<LanneVik.InventoryItem>();
        }

        // Rare candidates go in before common ones, and each loop stops early when its list runs
        // out, so one pass adds at most rarePacks plus commonPacks items.
        for (int i = 0; i < rarePacks; i++)
        {
            if (i < rareInventoryItems.Count)
            {
                dispList.Add(rareInventoryItems[i]);
            }
            else
            {
                break;
            }
        }

        for (int i = 0; i < commonPacks; i++)
        {
            if (i < commonInventoryItems.Count)
            {
                dispList.Add(commonInventoryItems[i]);
            }
            else
            {
                break;
            }
        }
    }

    private void StartRandomCarouselAnim()
    {
        string anim = ANIM_CAROUSEL_SPIN01;
        // A float from 0 to 3 gives about equal odds: above 2 picks Spin03, above 1 picks Spin02,
        // otherwise Spin01; for example, 1.4 picks Spin02.
        float rand = Random.Range(0f, 3f);
        if (rand > 2)
        {
            anim = ANIM_CAROUSEL_SPIN03;
        }
        else if (rand > 1)
        {
            anim = ANIM_CAROUSEL_SPIN02;
        }

        m_carouselAnimator.PlayAnimation(anim, SpinAnimFinished);
        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.GACHA_SPIN);
    }

    #endregion

    #region button events

    public void OnSpinPressed()
    {
        // After the first spin, every spin needs a rewarded ad; when none is ready, a
        // no-connection popup shows and nothing else changes.
        if (m_usedFirstSpin)
        {
            // A held VIP prize uses the OnVipSpinPressed ad, which awards
            // m_oldWordPackInvCodeToWin instead of spinning again.
            if (m_usedVipFirstSpin)
            {
                if (MonoSingleton<Assests.SDKManager.Scripts.Services.Ads.AdManager>.Instance.IsRewardVideoAdReady)
                {
                    MonoSingleton<Assests.SDKManager.Scripts.Services.Ads.AdManager>.Instance.ShowRewardedAd("OnVipSpinPressed");
                }
                else
                {
                    Popup.ShowPopup<PopUpNoConnection>("Prefabs/PopUps/PopUpNoConnection");
                }
            }
            else
            {
                if (MonoSingleton<Assests.SDKManager.Scripts.Services.Ads.AdManager>.Instance.IsRewardVideoAdReady)
                {
                    MonoSingleton<Assests.SDKManager.Scripts.Services.Ads.AdManager>.Instance.ShowRewardedAd("OnSpinPressed");
                }
                else
                {
                    Popup.ShowPopup<PopUpNoConnection>("Prefabs/PopUps/PopUpNoConnection");
                }
            }
        }
        else
        {
            DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
            int numPurchases = Core.Utils.SaveDataManager.GetInt("GATCHAS_PURCHASED", 0);
            // The cost is read at the stored count, then the raised count is stored, both clamped to
            // the last cost. With three costs, purchases 1, 2, 3 and on charge costs[0], costs[1], costs[2].
            numPurchases = Mathf.Min(numPurchases, settings.gatchaSettings.costs.Length - 1);
            Core.Utils.SaveDataManager.SetInt("GATCHAS_PURCHASED", Mathf.Min(numPurchases + 1, settings.gatchaSettings.costs.Length - 1));

            // When IsVipPackDue is true, no coins are charged and SetGameLevelVip is called instead.
            if (WordsManager.Instance.IsVipPackDue())
            {
                WordsManager.Instance.SetGameLevelVip();
            }
            else
            {
                int cost = settings.gatchaSettings.costs[numPurchases];
                Evrario.MutationHistoryManager.Instance.DoBankTransaction(
                    "coin", -cost, "gatcha");
            }
            
            // The first spin starts directly with the same string the ad path uses, so both go
            // through StartSpinAndAward.
            StartSpinAndAward("OnSpinPressed");
        }

        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }

    public void OnClosePressed()
    {
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
        // The start screen is requested first, then an interstitial is shown unless GameNotAds is
        // set or no interstitial is ready.
        if (!Assests.SDKManager.Scripts.Services.GameData.GameDataManager.GameNotAds&&
            MonoSingleton<Assests.SDKManager.Scripts.Services.Ads.AdManager>.Instance.IsInterstitialAdReady)
        {
            MonoSingleton<Assests.SDKManager.Scripts.Services.Ads.AdManager>.Instance.ShowInterstitialAd("WordPack");
        }

        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_BACK, 2);
    }

    //animation event
    public void SpinAnimFinished()
    {
        m_wordUnlockedCelebration.gameObject.SetActive(true);
        m_wordUnlockedCelebration.Configure(
            m_wordPackInvCodeToWin, m_cellWinner.GetBackgroundColor(), m_rareColor);
        // The last won code is kept in PlayerPrefs under the field's name; a null code leaves the
        // stored value unchanged.
        if (m_wordPackInvCodeToWin != null)
        {
            PlayerPrefs.SetString("m_wordPackInvCodeToWin", m_wordPackInvCodeToWin);
        }
        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.GACHA_AWARDED);
    }

    //animation event
    public void CelebrationAnimFinished()
    {
        m_wordUnlockedCelebration.gameObject.SetActive(false);
        m_gridPacksOwned.Configure();

        // One extra spin is offered per visit, and only while an unowned common or special pack
        // remains; otherwise the screen returns to start.
        if(!m_usedFirstSpin && HasEnoughItemsForGatcha())
        {
            Debug.Log("CelebrationAnimFinished >>>>");
            m_usedFirstSpin = true;
            m_spinButton.gameObject.SetActive(true);
            // Reconfiguring with m_usedFirstSpin now true makes the prize choice try a rare pack
            // first, and it shows the close button and the ads object.
            ConfigureAllCells();
        }
        else
        {
            DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
        }
    }

    #endregion

    /// <summary>
    /// 获取当前需要花费的钻石
    /// </summary>
    public static int GetGatchaCost()
    {
        // Reads the same clamped index as OnSpinPressed without raising it, so it returns the cost
        // the next first spin charges when no VIP pack is due.
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        int numPurchases = Core.Utils.SaveDataManager.GetInt("GATCHAS_PURCHASED", 0);
        numPurchases = Mathf.Min(numPurchases, settings.gatchaSettings.costs.Length - 1);
        return settings.gatchaSettings.costs[numPurchases];
    }

    /// <summary>
    /// 获取一个新的宝石包
    /// </summary>
    private void StartSpinAndAward(string s)
    {
        // OnSpinPressed spins and awards at once, except for a VIP prize, which is only held;
        // m_usedVipFirstSpin then sends the next press to the ad.
        if (s == "OnSpinPressed")
        {
            StartRandomCarouselAnim();
            m_spinButton.gameObject.SetActive(false);
            m_closeButtonObject.SetActive(false);

            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The analytics key carries the player's level, for example Levels_7 at level 7.
            dic.Add("Levels_" + Core.XP.XPManager.Instance.GetLevel().ToString(), "WordPack");
            MonoSingleton<Assests.SDKManager.Scripts.Services.Analytics.AnalyticsManager>.Instance.UpLoadTDEvent("Reward_Video", dic);
            Debug.Log("单词名字："+ m_wordPackInvCodeToWin +" == " + m_wordPackRarityVipIDToWin);

            if (m_wordPackRarityVipIDToWin.Equals("drawit_item_rarity_vip_pack"))
            {
                Debug.Log("获取的Vip 弹出看视屏是否获得");
                m_oldWordPackInvCodeToWin = m_wordPackInvCodeToWin;
                m_usedVipFirstSpin = true;
            }
            else
            {
                AddSpinAndAward(m_wordPackInvCodeToWin);
            }
            
        }else if(s.Equals("OnVipSpinPressed"))
        {
            // The VIP claim plays no carousel animation; it awards the held code and goes straight
            // to the start screen.
            m_spinButton.gameObject.SetActive(false);
            m_closeButtonObject.SetActive(false);

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("Levels_" + Core.XP.XPManager.Instance.GetLevel().ToString(), "WordPack");
            MonoSingleton<Assests.SDKManager.Scripts.Services.Analytics.AnalyticsManager>.Instance.UpLoadTDEvent("Reward_Video_VipSpin", dic);

            AddSpinAndAward(m_oldWordPackInvCodeToWin);
           
            DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
        }
    }

    //由局外数据转移到局内 将word_pack 加入数据 确定不存在的情况
    private void AddSpinAndAward(string wordPackInvCodeToWin)
    {
        Evrario.MutationHistoryManager.Instance.DoInventoryTransaction(
            wordPackInvCodeToWin, 1);
        // The extra spin saves its code under a separate key, so the first-spin code is not
        // overwritten; a VIP claim, made after the first spin, lands under the spin-again key.
        if (m_usedFirstSpin)
        {
            Core.Utils.SaveDataManager.SetString(
                "MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN", wordPackInvCodeToWin);
        }
        else
        {
            Core.Utils.SaveDataManager.SetString(
                "MUST_INCLUDE_WORD_PACK_CODE", wordPackInvCodeToWin);
        }
    }
}
