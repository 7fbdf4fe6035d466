/*
 * Checks how bank and inventory mutations show up in balances, affordability, ownership and shop
 * listings. Each test restarts the main scene through World, then applies changes through the
 * mutation history singleton's DoBankTransaction or DoInventoryTransaction. Results are read back
 * through the manager singletons, or from Text labels found by hierarchy path. The expected
 * figures depend on the seeded catalogue: six character items, two special packs, and a starter
 * product the player already owns at start.
 */
using System.Linq;
using System.Reflection;
using Evrario;
using Evrario.Market;
using LanneVik;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MarketTests
{
    static MutationHistoryManager Mut => MutationHistoryManager.Instance;
    static InventoryItemManager Inv => InventoryItemManager.Instance;
    /// <summary>
    /// GameObject.Find returns null for an object that is not active, so Txt only suits labels that
    /// are expected to be showing.
    /// </summary>
    static string Txt(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Counts calls to Flashed in a static field. The skip test installs an animator clip whose
    /// event is named Flashed, so each fired event lands here. Because the counter is static, it is
    /// zeroed before it is read.
    /// </summary>
    class Rec : MonoBehaviour { public static int N; void Flashed() => N++; }

    [Fact]
    public void HomeBalancesFollowCurrencyUpdatesClampedAtZero()
    {
        World.StartMainScene();
        Mut.DoBankTransaction("coin", 40, "t");
        Mut.DoBankTransaction("skip", 2, "t");
        Assert.Equal("40", Txt("StartScreen(Clone)/CurrencyButtons/Coins"));
        Assert.Equal("2", Txt("StartScreen(Clone)/CurrencyButtons/Skips"));
        // Taking 45 from a balance of 40 makes the label read 0, not -5: the displayed balance is
        // clamped at zero.
        Mut.DoBankTransaction("coin", -45, "t");
        Assert.Equal("0", Txt("StartScreen(Clone)/CurrencyButtons/Coins"));
    }

    [Fact]
    public void GameSkipTallyHidesAtZeroSkipsAndTheBottomButtonFlashes()
    {
        World.StartMainScene();
        World.Send("StartScreen", "OnPlayPressed");
        EngineHost.Run(3.5f);
        // Once the game screen has opened with no skips, the tally object is not found, which
        // means it is hidden.
        Assert.Null(GameObject.Find("BottomButtons/SkipButton/SkipTally"));
        Mut.DoBankTransaction("skip", 3, "t");
        Assert.Equal("3", Txt("BottomButtons/SkipButton/SkipTally/SkipCount"));
        GameObject skip = GameObject.Find("BottomButtons/SkipButton");
        skip.AddComponent<Rec>();
        // The animator's clip list is private, so reflection swaps it for one SkipFlash clip whose
        // only event is Flashed. That lets the flash be observed through Rec without real
        // animation data.
        typeof(UIAnimator).GetField("m_clips", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(skip.GetComponent<UIAnimator>(),
            new[] { new UIAnimator.Clip { name = "SkipFlash", events = new[] { "Flashed" } } });
        Rec.N = 0;
        EngineHost.Run(7f);
        // Only a nonzero count is required, not how many flashes happened in the seven seconds.
        Assert.NotEqual(0, Rec.N);
    }

    [Fact]
    public void ResultsBalancesAreSetOnceAtWake()
    {
        World.StartMainScene();
        Mut.DoBankTransaction("coin", 7, "t");
        World.Send("StartScreen", "OnPlayPressed");
        // Seventy seconds runs the round out and opens the results screen. The +100 added
        // afterwards leaves its label at 7, so the label does not follow later updates.
        EngineHost.Run(70f);
        Mut.DoBankTransaction("coin", 100, "t");
        Assert.Equal("7", Txt("ResultsScreen(Clone)/CurrencyButtons/Coins"));
    }

    [Fact]
    public void BalanceClampsAtZeroWhileAffordabilityUsesTheRawTotal()
    {
        World.StartMainScene();
        Product free = ProductManager.Instance.GetProduct("drawit_product_pencil");
        Mut.DoBankTransaction("coin", -5, "t");
        // The -5 is still recorded: the reported balance clamps to 0, but affordability sums the
        // raw transactions. At -5 the product is not affordable; after +5 the raw total is 0 and
        // it is.
        Assert.Equal(0, BankManager.Instance.GetCurrencyBalance("coin"));
        Assert.False(BankManager.Instance.CanAffordProduct(free));
        Mut.DoBankTransaction("coin", 5, "t");
        Assert.True(BankManager.Instance.CanAffordProduct(free));
    }

    [Fact]
    public void InventoryItemsByCategoryRarityAndClientId()
    {
        World.StartMainScene();
        Assert.Equal(6, Inv.GetInventoryItemsByCategory("characters").Count);
        // Lookups by an unknown category or rarity return an empty collection, not null.
        Assert.Empty(Inv.GetInventoryItemsByCategory("hats"));
        // The comparison is order-sensitive: space must come before music.
        Assert.Equal(new[] { "drawit_pack_space", "drawit_pack_music" }, Inv.GetInventoryItemsByRarity("special_pack").Select(i => i.code));
        Assert.Empty(Inv.GetInventoryItemsByRarity("legendary"));
        Assert.Equal("drawit_character_unicorn", Inv.GetInventoryItemWithClientID("UnicornCharacter").code);
        // An unknown client ID yields null rather than throwing.
        Assert.Null(Inv.GetInventoryItemWithClientID("Nobody"));
    }

    [Fact]
    public void OwnershipAndQuantityComeFromMutations()
    {
        World.StartMainScene();
        Product starter = ProductManager.Instance.GetProduct("drawit_product_starter");
        InventoryItem pencil = Inv.GetInventoryItem("drawit_character_pencil");
        // The starter counts as purchased from the seeded state alone, and it already gives one
        // pencil.
        Assert.True(Inv.HasPurchasedProduct(starter));
        Assert.True(Inv.GetPlayerOwnsInventoryItem(pencil));
        Assert.False(Inv.GetPlayerOwnsInventoryItem(Inv.GetInventoryItem("drawit_character_robot")));
        Mut.DoInventoryTransaction("drawit_character_pencil", 2);
        // Quantity is the sum of inventory mutations: the starter's 1 plus 2 makes 3.
        Assert.Equal(3, Inv.GetPlayerInventoryQuantityOfInventoryItem(pencil));
        Mut.DoInventoryTransaction("drawit_pack_nature", -1);
        // Purchase is judged from what is held now: taking away one nature pack makes the starter
        // count as not purchased.
        Assert.False(Inv.HasPurchasedProduct(starter));
    }

    [Fact]
    public void RefundDropsSideEffectsOfNonConsumablesOnly()
    {
        World.StartMainScene();
        Product starter = ProductManager.Instance.GetProduct("drawit_product_starter");
        // A consumable product with the same side effects is left alone by the refund, so the
        // starter stays owned.
        Inv.RemoveProductSideEffectsFromPlayerInventory(new Product { consumable = true, sideEffects = starter.sideEffects });
        Assert.True(Inv.HasPurchasedProduct(starter));
        Inv.RemoveProductSideEffectsFromPlayerInventory(starter);
        // Refunding the non-consumable starter leaves the inventory mutation tree empty.
        Assert.Empty(Mut.m_inventoryMutationTree);
    }

    [Fact]
    public void ShopProductsByCategoryAndActivity()
    {
        World.StartMainScene();
        Assert.Equal(6, ProductManager.Instance.GetAllShopProducts().Count);
        Assert.Empty(ProductManager.Instance.GetAllShopProducts("word_packs"));
        ProductManager.Instance.GetProduct("drawit_product_cat").active = false;
        // The default overload still counts the inactive cat product (6). Passing false as the
        // second argument drops it (5), and GetAllShopProducts(false) drops it across every
        // category too.
        Assert.Equal(6, ProductManager.Instance.GetAllShopProducts("characters").Count);
        Assert.Equal(5, ProductManager.Instance.GetAllShopProducts("characters", false).Count);
        Assert.Equal(5, ProductManager.Instance.GetAllShopProducts(false).Count);
    }
}
