using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Core.Utils;
using DrawItServerObject;
using Evrario.Market;

/// <summary>
/// A word's id and the text key of its display name.
/// </summary>
public class WordAccessor
{
    public string m_wordID;
    public string m_localisationKey;
}

/// <summary>
/// A word pack's picture and the text key of its display name.
/// </summary>
public class WordPackAccessor
{
    public Texture2D displayTexture;
    public string localeKey;
}

/// <summary>
/// The word packs (data Resources "Data/WordPacks"), their words and the VIP pack award.
/// </summary>
public class WordsManager
{
    private const string DATA_PATH = "Data/WordPacks";
    private const string GAME_LEVEL_VIP = "GAME_LEVEL_VIP";
    private const string RARITY_COMMON = "drawit_item_rarity_common_pack";
    private const string RARITY_SPECIAL = "drawit_item_rarity_special_pack";
    private const string RARITY_VIP = "drawit_item_rarity_vip_pack";

    /// <summary>
    /// The data file: the packs document plus the accessors and the level that earns the VIP pack.
    /// </summary>
    private class Data : WordPacks
    {
        public int vipPackLevel;
        public WordAccessor[] words;
        public PackAccessorData[] packAccessors;
    }

    private class PackAccessorData
    {
        public string name;
        public string localeKey;
        public string displayTexture;
    }

    private static WordsManager s_instance;
    public static WordsManager Instance
    {
        get { return s_instance ?? (s_instance = new WordsManager()); }
    }

    private readonly Data m_data;
    private readonly Dictionary<string, WordAccessor> m_words =
        new Dictionary<string, WordAccessor>(StringComparer.OrdinalIgnoreCase);

    private WordsManager()
    {
        m_data = JsonConvert.DeserializeObject<Data>(Resources.Load<TextAsset>(DATA_PATH).text);
        foreach (WordAccessor word in m_data.words) m_words[word.m_wordID] = word;
    }

    public WordPacks.Pack[] Packs
    {
        get { return m_data.packs; }
    }

    public WordPacks.Pack GetPack(string invItemCode)
    {
        return Array.Find(m_data.packs, p => p.inventoryItemCode == invItemCode);
    }

    /// <summary>
    /// The texture is loaded here ("res:" paths as in views), so it is never a stale asset.
    /// </summary>
    public WordPackAccessor GetPackAccessor(string packName)
    {
        PackAccessorData data = Array.Find(m_data.packAccessors, p => p.name == packName);
        if (data == null) return null;
        string path = data.displayTexture.StartsWith("res:") ? data.displayTexture.Substring(4) : data.displayTexture;
        return new WordPackAccessor { localeKey = data.localeKey, displayTexture = Resources.Load<Texture2D>(path) };
    }

    public WordAccessor GetWordAccessor(string word)
    {
        WordAccessor accessor;
        return word != null && m_words.TryGetValue(word, out accessor) ? accessor : null;
    }

    public WordPacks.Pack GetFirstCommonWordPackForGatchaWin()
    {
        return GetFirstUnownedPack(RARITY_COMMON);
    }

    public WordPacks.Pack GetFirstRareWordPackForGatchaWin()
    {
        return GetFirstUnownedPack(RARITY_SPECIAL);
    }

    /// <summary>
    /// The first pack in data order whose item has the rarity and is not owned, or null.
    /// </summary>
    private WordPacks.Pack GetFirstUnownedPack(string rarityID)
    {
        foreach (WordPacks.Pack pack in m_data.packs)
        {
            LanneVik.InventoryItem item = InventoryItemManager.Instance.GetInventoryItem(pack.inventoryItemCode);
            if (item != null && item.itemRarityID == rarityID && !InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
            {
                return pack;
            }
        }
        return null;
    }

    /// <summary>
    /// Inventory code of the VIP pack (the pack whose item has the VIP rarity), or null.
    /// </summary>
    public string GetWordsItemVip
    {
        get
        {
            foreach (WordPacks.Pack pack in m_data.packs)
            {
                LanneVik.InventoryItem item = InventoryItemManager.Instance.GetInventoryItem(pack.inventoryItemCode);
                if (item != null && item.itemRarityID == RARITY_VIP) return pack.inventoryItemCode;
            }
            return null;
        }
    }

    /// <summary>
    /// True while the player's level has reached the VIP pack level and the VIP pack was not yet given.
    /// </summary>
    public bool IsVipPackDue()
    {
        return Core.XP.XPManager.Instance.GetLevel() >= m_data.vipPackLevel && !SaveDataManager.GetBool(GAME_LEVEL_VIP, false);
    }

    /// <summary>
    /// Records (saved) that the VIP pack was given.
    /// </summary>
    public void SetGameLevelVip()
    {
        SaveDataManager.SetBool(GAME_LEVEL_VIP, true);
    }
}
