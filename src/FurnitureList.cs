/*
 * Keeps a pool of FurnitureGrid cells cloned from the template m_grid0 under a GridLayoutGroup.
 * UpdateList walks the furniture sequence once, reusing cells in order and cloning more when
 * needed, then hides the rest, so active cells always come first in the pool. Each frame, Update
 * rescales the cells to the parent ScrollRect's height, and LoadFurnitureIcons loads icons one
 * cell at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FurnitureList : MonoBehaviour
{
    public FurnitureGrid m_grid0;
    private GridLayoutGroup m_layout;

    private List<FurnitureGrid> m_grid = new List<FurnitureGrid>();

    private RectTransform m_scroll;

    void Awake()
    {
        // The template starts hidden and doubles as the first pooled cell.
        m_grid0.gameObject.SetActive(false);
        m_grid.Add(m_grid0);

        m_layout = GetComponent<GridLayoutGroup>();
        m_scroll = GetComponentInParent<ScrollRect>().transform as RectTransform;
    }

    void Update()
    {
        float w = m_scroll.rect.width;
        float h = m_scroll.rect.height;
        Vector2 cell;
        // Only the template's result decides. The other cells are resized just when its size
        // changed, and the layout takes the same cell size.
        if (m_grid0.FitScrollViewSize(h, w, out cell))
        {
            m_layout.cellSize = cell;

            for (int i = 1; i < m_grid.Count; i++)
            {
                m_grid[i].FitScrollViewSize(h, w, out cell);
            }
        }
    }

    public void UpdateList(IEnumerator<FurnitureMeta> furniture, HouseView view)
    {
        int i = 0;
        while (furniture.MoveNext())
        {
            var meta = furniture.Current;

            if (i >= m_grid.Count)
            {
                var grid = GameObject.Instantiate(m_grid0);
                grid.transform.SetParent(m_grid0.transform.parent);
                // The scale is reset after reparenting, which keeps the world scale and can leave
                // a different local scale.
                grid.transform.localScale = Vector3.one;
                m_grid.Add(grid);
            }

            var g = m_grid[i];
            i++;

            g.gameObject.SetActive(true);

            // The view is set before SetFurniture, which reads the owned count from it.
            g.m_view = view;
            g.SetFurniture(meta);
            g.m_CanSelect = view.CanFurniturePlaceIn(view.CurrentSlot, meta);
        }

        for (int j = i; j < m_grid.Count; j++)
        {
            m_grid[j].gameObject.SetActive(false);
        }
    }

    public void ClearList()
    {
        for (int j = 0; j < m_grid.Count; j++)
        {
            m_grid[j].gameObject.SetActive(false);
        }
    }

    public void UpdateSelected(int id)
    {
        for (int i = 0; i < m_grid.Count; i++)
        {
            if (m_grid[i].m_id == id)
            {
                m_grid[i].m_IsSelected = true;
            }
            else
            {
                m_grid[i].m_IsSelected = false;
            }
        }
    }

    public void UpdateFurnitureCount(int id, int count)
    {
        for (int i = 0; i < m_grid.Count; i++)
        {
            // Only the first cell with this id is updated.
            if (m_grid[i].m_id == id)
            {
                m_grid[i].m_Count = count;
                break;
            }
        }
    }

    public IEnumerator LoadFurnitureIcons()
    {
        for (int i = 0; i < m_grid.Count; i++)
        {
            // Stops at the first hidden cell, relying on UpdateList keeping active cells ahead of
            // hidden ones; after ClearList nothing loads.
            if (!m_grid[i].gameObject.activeSelf)            
                break;
            
            var enu = m_grid[i].LoadIcon();
            // Forwards each inner yield, so icons load in turn, each finishing before the next
            // starts.
            while (enu.MoveNext())
            {
                yield return enu.Current;
            }
        }
    }
}
