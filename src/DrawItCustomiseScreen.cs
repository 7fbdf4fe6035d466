/*
 * Builds and drives the character customise screen. Start loads every product from the characters
 * shop and sorts it, then creates one DrawItCustomiseCell for each character theme under the grid.
 * It then sizes the grid so it can scroll and scrolls to the most relevant cell. A
 * products-fetched event or an item-equipped event triggers Refresh, which makes every cell
 * recompute its state and visuals. The back button may show an interstitial ad; it also refreshes
 * local notifications and returns to the start screen.
 */
using Core.Events;
using Core.Utils;
using LanneVik;
using Evrario.Market;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;
using Core.Localisation;
using Assests.SDKManager.Scripts.Services.GameData;
using Assests.SDKManager.Scripts.Services.Ads;

/// <summary>
/// Class to make Draw It's Customise Screen work
/// </summary>
public class DrawItCustomiseScreen : UI.Screen
{
    [SerializeField]
    private DrawItCustomiseCell m_customiseCell;

    [SerializeField]
    private GridLayoutGroup m_grid;

    [SerializeField]
    private ScrollViewHelpers m_scrollViewHelpers;

    [SerializeField]
    private Text m_skinCountText;

    /// <summary>
    /// Filled by CreateGrid in the same order as m_cellData, which is the sorted product order.
    /// </summary>
    private List<DrawItCustomiseCell> m_cells;
    private DrawItCustomiseCell m_selectedCell;

    private List<DrawItCustomiseCell.CellData> m_cellData;

    #region Horizontal layout group variables

    private const float SCROLL_OFFSET = 0.1f;
    private const float SCROLL_THRESEHOLD = 0.4f;

    #endregion

    #region Life cycle

    /// <summary>
    /// The event subscriptions made here last until OnDestroy removes them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        MarketEvents.ProductsFetched += HandleProductsFetched;
        UIEvents.ItemEquipped += HandleItemEquipped;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        MarketEvents.ProductsFetched -= HandleProductsFetched;
        UIEvents.ItemEquipped -= HandleItemEquipped;
    }

    protected override void Start()
    {
        m_cellData = new List<DrawItCustomiseCell.CellData>();
        m_cells = new List<DrawItCustomiseCell>();

        m_scrollViewHelpers.Config(ScrollFinished, 1f);

        // Data must be gathered before CreateGrid runs, and the cells must exist before
        // ScrollToEquipped searches them.
        GetData();
        CreateGrid();

        ScrollToEquipped();
    }
    #endregion

    private void SnapToTop()
    {
        m_scrollViewHelpers.SnapToSiblingIndex(0, m_cells.Count);
    }

    private void ScrollFinished()
    {

    }

    /// <summary>
    /// Called on start to scroll the current equipped skin into view
    /// </summary>
    private void ScrollToEquipped()
    {
        // Starts from the top, so the view stays there when no cell has a notification or is
        // equipped.
        SnapToTop();

        DrawItCustomiseCell equippedCell = null;

        if (m_cells != null)
        {
            // A cell with a notification wins and ends the search at once; otherwise the last
            // equipped cell found is used. For cells [equipped, plain, notified], the scroll goes
            // to index 2.
            for (int i = 0; i < m_cells.Count; i++)
            {
                if (m_cells[i].HasNotification())
                {
                    equippedCell = m_cells[i];
                    break;
                }
                else if (m_cells[i].IsCellEquipped())
                {
                    equippedCell = m_cells[i];
                }
            }
        }

        if (equippedCell != null)
        {
            m_scrollViewHelpers.ScrollToSiblingIndex(equippedCell.transform.GetSiblingIndex(), m_cells.Count, SCROLL_OFFSET, true, SCROLL_THRESEHOLD);
        }
    }
    private void HandleProductsFetched()
    {
        Refresh();
    }

    private void HandleItemEquipped(InventoryItemAccessor itemInfo)
    {
        Refresh();
    }

    /// <summary>
    /// Use the ProductManager to get our product, then use the InventoryItemManager
    /// like usual to get the InventoryItem that corresponds to our product
    /// </summary>
    private void GetData()
    {
        // The product list is sorted before any cells are built, so the grid order follows
        // SortItems.
        List<Product> allProducts = MonoSingleton<ProductManager>.Instance.GetAllShopProducts("characters");

        allProducts.Sort(SortItems);

        foreach (Product product in allProducts)
        {
            // A product with several inventory codes can yield several cells; a code whose theme
            // info is not a CharacterThemeAccessor yields none.
            foreach (string code in product.GetInventoryItemCodes())
            {
                var inventoryItem = MonoSingleton<InventoryItemManager>.Instance.GetInventoryItem(code);

                var item = MonoSingleton<InventoryItemThemeManager>.Instance.GetItemInformation(inventoryItem.clientID);

                var character = item as CharacterThemeAccessor;

                if (character)
                {
                    m_cellData.Add(new DrawItCustomiseCell.CellData(product, character));
                }
            }
        }
    }

    /// <summary>
    /// Puts subscriptions first, then products the player has bought, then the rest by ascending
    /// order field. An owned product with order 7 comes before an unowned one with order 2, and two
    /// subscriptions compare as equal.
    /// </summary>
    public static int SortItems(Product p1, Product p2)
    {
        if (p1.productType == "subscription" && p2.productType == "subscription")
        {
            return 0;
        }
        if (p1.productType == "subscription")
        {
            return -1;
        }

        if (p2.productType == "subscription")
        {
            return 1;
        }

        bool ownsInventoryItem1 = MonoSingleton<InventoryItemManager>.Instance.HasPurchasedProduct(p1);
        bool ownsInventoryItem2 = MonoSingleton<InventoryItemManager>.Instance.HasPurchasedProduct(p2);

        if (ownsInventoryItem1 && !ownsInventoryItem2)
        {
            return -1;
        }

        if (ownsInventoryItem2 && !ownsInventoryItem1)
        {
            return 1;
        }

        if (p1.order < p2.order)
        {
            return -1;
        }
        else if (p1.order > p2.order)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Creates the grid for the customise screen
    /// </summary>
    private void CreateGrid()
    {
        DrawItCustomiseCell go = null;
        Transform t = m_grid.transform;
        float height = m_grid.cellSize.y;
        float spacingY = m_grid.spacing.y;

        float totalWidth = 0.0f;

        int unlockedCount = 0;

        //instantiate products

        for (int i = 0; i < m_cellData.Count; i++)
        {
            //create cell
            go = Instantiate(m_customiseCell, t);
            // Each cell receives the screen's Refresh as its press callback along with its data.
            go.Config(Refresh, m_cellData[i]);
            totalWidth += height;

            m_cells.Add(go);


            if (go.IsCellUnlocked())
            {
                unlockedCount += 1;
            }
        }

        //resize scroll vertical layout group to fit it's children's height
        //cast transform to recttransform so we can access the sizeDelta property

        int rows = Mathf.CeilToInt(m_cellData.Count / (float)m_grid.constraintCount);

        // Rows are the cell count divided by the grid's fixed column count, rounded up: 10 cells
        // in 3 columns give 4 rows, so the height is 4 cell heights plus 3 spacings.
        float finalHeight = (rows * height) + ((rows - 1) * spacingY);

        RectTransform parentRect = m_grid.transform.parent.transform as RectTransform;

        RectTransform rect = m_grid.GetComponent<RectTransform>();

        // Only the part that overflows the parent viewport is added to the grid's height; it is
        // clamped to 0 when every row fits.
        float desiredHeight = Mathf.Max(finalHeight - parentRect.rect.height, 0.0f);

        rect.sizeDelta = new Vector2(rect.sizeDelta.x, desiredHeight);

    }

    /// <summary>
    /// Runs when products are fetched or an item is equipped, and re-evaluates every cell so that
    /// both the newly equipped character and the old one update.
    /// </summary>
    private void Refresh()
    {
        int unlockedCount = 0;

        foreach (DrawItCustomiseCell cell in m_cells)
        {
            cell.Refresh();

            if (cell.IsCellUnlocked())
            {
                unlockedCount += 1;
            }
        }
    }

    public void OnBackButtonPressed()
    {

        // The interstitial is only tried when GameNotAds is false and an ad is ready; otherwise
        // the screen change goes ahead without one.
        if (!GameDataManager.GameNotAds)
        {
            if (Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.IsInterstitialAdReady)
            {
                Assests.SDKManager.Scripts.Services.Extentions.MonoSingleton<AdManager>.Instance.ShowInterstitialAd("OnBackButtonPressed");
            }
        }
        MonoSingleton<Core.Notifications.NotificationRefresher>.Instance.RefreshLocalNotifications();

        MonoSingleton<Core.Audio.AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_BACK, 2);
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
    }
}
