/*
 * Drives one cell of a furniture list. SetFurniture fills in the name, brand, owned count and
 * price from the furniture metadata and the owning HouseView; LoadIcon then fetches the picture
 * through a file cache and swaps it in. A click toggles selection on the view, or, when the item
 * cannot go in the current slot, re-enables the m_Large object instead. The cell keeps its first
 * laid-out size so that FitScrollViewSize can rescale it to the scroll view's height. m_view must
 * be set before SetFurniture, which asks the view for the count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class FurnitureGrid : MonoBehaviour
{
    public RawImage m_Icon;
    public Text m_NameText;
    public Text m_Brand;

    public Text m_CountText;
    public Text m_Price;
    public GameObject m_PriceMoney;
    public GameObject m_PriceDiamond;

    public GameObject m_New;
    public GameObject m_Prize;

    public GameObject m_Select;
    public GameObject m_Loading;

    public GameObject m_Purchase;
    public Text m_PurchasePrice;
    public GameObject m_PurchaseMoney;
    public GameObject m_PurchaseDiamond;

    public GameObject m_Owned;
    public GameObject m_Large;

    public Material m_GrayMaterial;

    public HouseView m_view { get; set; }
    public int m_id { get; set; }

    /// <summary>
    /// Selection has no separate flag; it is the active state of the m_Select marker.
    /// </summary>
    public bool m_IsSelected { get { return m_Select.activeSelf; } set { m_Select.SetActive(value); } }
    public bool m_IsShopGrid;

    private bool _canSelect = true;
    public bool m_CanSelect
    {
        get
        {
            return _canSelect;
        }
        set
        {
            // The material is swapped only on a change. Null restores each Graphic's default
            // material, the grey material marks the cell as unselectable, and the search includes
            // inactive children.
            if (_canSelect != value)
            {
                _canSelect = value;
                var mat = value ? null : m_GrayMaterial;
                foreach (var g in GetComponentsInChildren<Graphic>(true))
                {
                    g.material = mat;
                }
            }
        }
    }
    private int _count;
    public int m_Count
    {
        get { return _count; }
        set
        {
            // Because _count starts at 0, a first assignment of 0 changes nothing and leaves the
            // label and purchase badge as they were placed in the scene.
            if (_count != value)
            {
                _count = value;
                // A negative count means none is owned: -1 shows "0" and turns on the purchase
                // badge.
                m_CountText.text = Mathf.Max(value, 0).ToString();
                m_Purchase.SetActive(value < 0);
            }
        }
    }

    private WWW m_www;

    private Vector2 m_originSize;
    private float m_originIconHeight;

    void Awake()
    {
        // These sizes are taken in Awake, before any FitScrollViewSize call resizes the cell, so
        // later scales are always measured against the first layout.
        m_originSize = (transform as RectTransform).rect.size;
        m_originIconHeight = m_Icon.rectTransform.rect.height;

        if (m_IsShopGrid)
        {
            // Shop cells hide the whole count badge; other cells hide the new and prize markers.
            m_CountText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_New.SetActive(false);
            m_Prize.SetActive(false);
        }
    }

    public void OnSelect()
    {
        if (!m_CanSelect)
        {
            // Turning it off and on again re-triggers its enable, even if it was already showing.
            m_Large.SetActive(false);
            m_Large.SetActive(true);
        }
        else
        {
            // A click on the item that is already current passes 0 instead of its id.
            if (m_view.CurrentFurnitureId != m_id)
                m_view.SelectFurniture(m_id);
            else
                m_view.SelectFurniture(0);
        }
    }

    public void SetFurniture(FurnitureMeta meta)
    {
        m_id = meta.FurnitureId;
        m_NameText.text = FurnitureNameMeta.GetName(meta.FurnitureNameId);

        FurnitureClassMeta cls = FurnitureClassMeta.Get(meta.FurnitureBrandId);
        m_Brand.text = cls != null ? TextContentMeta.GetText(cls.ClassNameId) : null;

        // The loading marker stays on until LoadIcon shows the new icon.
        m_Loading.SetActive(true);

        // The icon texture this cell loaded last is its own; it is destroyed before it is dropped.
        Destroy(m_Icon.texture);
        m_Icon.texture = null;

        m_Count = m_view.GetFurnitureCount(m_id);

        // A dollar price wins when it is above zero, so 12500 shows as 12,500 with the money icon;
        // otherwise the diamond price shows.
        if (meta.PriceDollar1 > 0)
        {
            m_Price.text = meta.PriceDollar1.ToString("N0");
            m_PriceMoney.SetActive(true);
            m_PriceDiamond.SetActive(false);
        }
        else
        {
            m_Price.text = meta.PriceDiamond1.ToString();
            m_PriceMoney.SetActive(false);
            m_PriceDiamond.SetActive(true);
        }

        // The purchase badge mirrors the price text and currency icon just chosen.
        m_PurchasePrice.text = m_Price.text;
        m_PurchaseMoney.SetActive(m_PriceMoney.activeSelf);
        m_PurchaseDiamond.SetActive(m_PriceDiamond.activeSelf);

        m_Large.SetActive(false);
    }

    public IEnumerator LoadIcon()
    {
        // Disposes any request left from an earlier load of this cell before starting another.
        if (m_www != null)
        {
            m_www.Dispose();
            m_www = null;
        }

        var meta = FurnitureMeta.Get(m_id);
        if (meta != null)
        {
            string localPath = "FurniturePic/" + meta.FurniturePic + ".png";
            // The same picture name keys both the local cache path and the download URL.
            string url = m_view.m_FurniturePicURL + meta.FurniturePic + ".png";

            m_www = WWWFileCache.LoadFromCacheOrDownload(url, localPath);

            // Yielding the request lets the caller's coroutine wait for it; a cache hit that is
            // already done skips the wait.
            if (!m_www.isDone) yield return m_www;

            if (m_www.isDone)
            {
                // The icon is shown only when the request finished; when the metadata is missing,
                // the loading marker stays on.
                WWWFileCache.SaveCache(localPath, m_www);

                m_Loading.SetActive(false);
                m_Icon.texture = m_www.texture;
                m_Icon.gameObject.SetActive(true);

                m_www.Dispose();
                m_www = null;
            }
        }

    }

    public void OnClickPurchase()
    {
    }

    private Vector2 m_fitSize;

    /// <summary>
    /// The cell size that fills the scroll view's height with the cell's first aspect; the icon
    /// keeps its share of the height. True only when the size changed since the last call.
    /// </summary>
    public bool FitScrollViewSize(float h, float w, out Vector2 cell)
    {
        // For example, a first size of 200x300 in a 600-high view gives scale 2, a 400x600 cell
        // and an icon twice its first height.
        float scale = h / m_originSize.y;
        cell = m_originSize * scale;
        // m_fitSize starts at zero, so the first call with a non-zero size always resizes.
        if (cell == m_fitSize)
        {
            return false;
        }
        m_fitSize = cell;

        var rt = transform as RectTransform;
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cell.x);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cell.y);
        m_Icon.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_originIconHeight * scale);
        return true;
    }
}
