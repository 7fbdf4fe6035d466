/*
 * Fills a grid with one word-pack cell for each word_packs inventory item the first time Configure
 * runs. Later calls refresh the existing cells instead of rebuilding them.
 */
using Core.Utils;
using LanneVik;
using UnityEngine;
using UnityEngine.UI;

public class GridPacksOwned : BaseBehaviour
{
    [SerializeField] GridWordPackCell m_prefabCell;
    [SerializeField] Transform m_gridTransform;

    protected override void Awake()
    {
        base.Awake();

    }

    /// <summary>
    /// This will either instantiate the cells or refresh them depending on if they already exist
    /// </summary>
    public void Configure()
    {
        // Any existing child means the grid counts as built, so the pack list is only fetched on
        // the first build; children without a GridWordPackCell are skipped when refreshing.
        if (m_gridTransform.childCount == 0)
        {
            //get list of packs
            var packs = MonoSingleton<Evrario.Market.InventoryItemManager>.Instance.GetInventoryItemsByCategory("word_packs");

            foreach (var pack in packs)
            {
                var cell = Instantiate<GridWordPackCell>(m_prefabCell);
                // Passing false keeps the cell's local layout values instead of keeping its world
                // position.
                cell.transform.SetParent(m_gridTransform, false);

                cell.Config(pack);
            }
        }
        else
        {
            //refresh
            for (int i = 0; i < m_gridTransform.childCount; i++)
            {
                var child = m_gridTransform.GetChild(i);

                var cell = child.gameObject.GetComponent<GridWordPackCell>();

                if (cell != null)
                {
                    cell.Refresh();
                }
            }
        }

    }
}
