/*
 * Every frame, shows this object's Image only while the scroll content is wider than the scroll
 * view, and tints it the background's color.
 */
using UnityEngine;
using UnityEngine.UI;
public class TagMask : MonoBehaviour
{
	public ScrollRect m_Scroll;
	public Image m_Background;

	Image m_image;

	private void Start()
	{
		m_image = GetComponent<Image>();
	}
	void Update()
	{
		// Equal widths count as not scrollable; the cast expects the ScrollRect's own transform to
		// be a RectTransform.
		bool bCanSide = m_Scroll.content.rect.width > (m_Scroll.transform as RectTransform).rect.width;
		if (bCanSide != m_image.enabled)
			m_image.enabled = bCanSide;
		m_image.color = m_Background.color;
	}
}
