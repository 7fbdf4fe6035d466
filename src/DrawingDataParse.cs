using System.Collections.Generic;
using Assests.SDKManager.Scripts.Services.Extentions;
using DrawItServerObject;
using Evrario.Market;

/// <summary>
/// The word pairs of one game, drawn from the words of the owned word packs.
/// </summary>
public class DrawingDataParse
{
    public class WordPair
    {
        public string word1;
        public string word2;
    }

    private static readonly string[] MUST_INCLUDE_KEYS = { "MUST_INCLUDE_WORD_PACK_CODE", "MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN" };

    private static DrawingDataParse s_instance;
    public static DrawingDataParse Instance
    {
        get { return s_instance ?? (s_instance = new DrawingDataParse()); }
    }

    private readonly List<WordPair> m_wordPairs = new List<WordPair>();

    /// <summary>
    /// Shuffles the owned packs' words into pairs; the words of the packs saved as must-include
    /// (the last gacha prizes) come first.
    /// </summary>
    public void PrepareWordPairs()
    {
        List<string> first = new List<string>();
        List<string> rest = new List<string>();
        List<string> mustInclude = new List<string>();
        foreach (string key in MUST_INCLUDE_KEYS) mustInclude.Add(Core.Utils.SaveDataManager.GetString(key, string.Empty));

        foreach (WordPacks.Pack pack in WordsManager.Instance.Packs)
        {
            if (InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(InventoryItemManager.Instance.GetInventoryItem(pack.inventoryItemCode)))
            {
                (mustInclude.Contains(pack.inventoryItemCode) ? first : rest).AddRange(pack.constantNames);
            }
        }
        first.Shuffle();
        rest.Shuffle();
        first.AddRange(rest);

        // Consecutive words make a pair; an odd last word is paired with the first one.
        m_wordPairs.Clear();
        for (int i = 0; i < first.Count; i += 2)
        {
            m_wordPairs.Add(new WordPair { word1 = first[i], word2 = first[i + 1 < first.Count ? i + 1 : 0] });
        }
    }

    /// <summary>
    /// The pair at index, wrapping around; pairs are prepared first if none are.
    /// </summary>
    public WordPair GetWordPair(int index)
    {
        if (m_wordPairs.Count == 0) PrepareWordPairs();
        return m_wordPairs[index % m_wordPairs.Count];
    }
}
