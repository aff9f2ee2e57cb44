using UnityEngine;

public class FurnitureScroll : MonoBehaviour 
{
    public GameObject m_MarkOwned;
    public GameObject m_MarkShop;
    public RectTransform m_ShopList;

    private UnityEngine.UI.ScrollRect m_scroll;

    private void Start()
    {
        m_scroll = GetComponent<UnityEngine.UI.ScrollRect>();
    }

    void Update()
    {
        // 当前位置
        float h0 = (transform as RectTransform).rect.height;
        float h1 = m_scroll.content.rect.height;
        // Viewport centre measured in content units; a normalized position of 1 means the top.
        float y = h0 * 0.5f + m_scroll.verticalNormalizedPosition * (h1 - h0);

        // The shop list lies below the owned list, so a centre above its height is in the owned
        // list.
        bool isOwnedList = y > m_ShopList.rect.height;
        m_MarkOwned.SetActive(isOwnedList);
        m_MarkShop.SetActive(!isOwnedList);
    }

    public void SelectPage(int page)
    {
        // 0: scroll to top
        // 1: scroll to bottom
        if (page == 0)
        {
            m_scroll.verticalNormalizedPosition = 1;
        }
        else
        {
            float h0 = (transform as RectTransform).rect.height;
            float h1 = m_scroll.content.rect.height;
            // Scrolls so the shop list's end meets the viewport bottom; clamped so a short list
            // stays in range, and NaN if content and viewport are the same height.
            float normal = Mathf.Clamp01((m_ShopList.rect.height - h0) / (h1 - h0));
            m_scroll.verticalNormalizedPosition = normal;
        }
    }
}
