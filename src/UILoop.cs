/*
 * Recycles a fixed set of MaxNumber cell views to scroll through a longer data list. InitUILoop
 * destroys the old children, resets the content to y 0 and builds cells for the first items, and
 * subclasses supply CreateCellFunc to build or refill a cell. When the content passes BottomLimit
 * or TopLimit, Update moves one cell from one end to the other, refills it with the previous or
 * next item, and shifts the content by that cell's height. CellPointer is the list index of the
 * first shown cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class UILoop<T> : MonoBehaviour
{
    //==========================================================
    //                    Public Field
    //==========================================================
    public float TopLimit;
    public float BottomLimit;
    public int MaxNumber;
    [SerializeField] RectTransform ContentRt;
    List<T> MyCellList;
    RectTransform[] ShowCellRt;
    int CellPointer;
    bool IsStartLoop;
    EventSystem CurrentEvent;
    protected void InitUILoop( List<T> CellList )
    {
        List<RectTransform> DestroyCellList = new List<RectTransform>();
        foreach (RectTransform rt in ContentRt)
        {
            DestroyCellList.Add(rt);
        }
        for( int i = 0; i < DestroyCellList.Count; i++ )
        {
            Destroy(DestroyCellList[i].gameObject);
        }
        ContentRt.localPosition = new Vector3(ContentRt.localPosition.x, 0, ContentRt.localPosition.z );

        // With fewer items than MaxNumber, only a cell for each item is made.
        MyCellList = CellList;
        ShowCellRt = new RectTransform[MaxNumber];
        CellPointer = 0;
        for (int i = 0; i < MaxNumber && i < MyCellList.Count; i++)
        {
            ShowCellRt[i] = CreateCellFunc(MyCellList[i], null);
            ShowCellRt[i].SetParent(ContentRt);
        }
        IsStartLoop = true;
    }

    // CreateFunction : CellData에 해당하는 cell을 리턴. 
    protected abstract RectTransform CreateCellFunc(T CellData, RectTransform LowCellRt);

    /// <summary>
    /// Rotates ShowCellRt by one place. Moving the content by the moved cell's height keeps the
    /// remaining cells where they were on screen.
    /// </summary>
    void ShowCellLoop(bool IsUp)
    {
        if( IsUp )
        {
            RectTransform TopCell = ShowCellRt[0];
            for (int i = 0; i < MaxNumber - 1; i++)
            {
                ShowCellRt[i] = ShowCellRt[i + 1];
            }
            ShowCellRt[MaxNumber - 1] = TopCell;
            TopCell.SetAsLastSibling();
            ContentRt.localPosition = new Vector3(ContentRt.localPosition.x, ContentRt.localPosition.y - TopCell.sizeDelta.y, ContentRt.localPosition.z );
        }
        else
        {
            RectTransform BottomCell = ShowCellRt[MaxNumber - 1];
            for (int i = MaxNumber - 1; i > 0; i--)
            {
                ShowCellRt[i] = ShowCellRt[i - 1];
            }
            ShowCellRt[0] = BottomCell;
            BottomCell.SetAsFirstSibling();
            ContentRt.localPosition = new Vector3(ContentRt.localPosition.x, ContentRt.localPosition.y + BottomCell.sizeDelta.y, ContentRt.localPosition.z);
        }
    }

    private void Update()
    {
        if( IsStartLoop == false )
        {
            return;
        }

        // Below BottomLimit the view steps back toward the start, but only while earlier items
        // remain.
        if (ContentRt.localPosition.y < BottomLimit )
        {
            if( CellPointer > 0 )
            {
                CurrentEvent.enabled = false;
                CellPointer--;
                ShowCellLoop(false);
                ShowCellRt[0] = CreateCellFunc(MyCellList[CellPointer], ShowCellRt[0]);
                ShowCellRt[0].SetParent(ContentRt);
                ShowCellRt[0].SetAsFirstSibling();
                CurrentEvent.enabled = true;
            }
        }
        else if (ContentRt.localPosition.y > TopLimit )
        {
            // For example, with 20 items, MaxNumber 5 and CellPointer 15, the sum is 20, so the
            // last item is already shown and nothing moves; with fewer items than MaxNumber
            // neither branch ever acts.
            if (CellPointer + MaxNumber < MyCellList.Count)
            {
                CurrentEvent.enabled = false;
                CellPointer++;
                ShowCellLoop(true);
                // The recycled cell is passed as LowCellRt, and the new item index is CellPointer
                // + MaxNumber - 1.
                ShowCellRt[MaxNumber - 1] = CreateCellFunc(MyCellList[CellPointer + MaxNumber - 1], ShowCellRt[MaxNumber - 1]);
                ShowCellRt[MaxNumber - 1].SetParent(ContentRt);
                ShowCellRt[MaxNumber - 1].SetAsLastSibling();
                CurrentEvent.enabled = true;
            }
        }
    }
    private void Start()
    {
        CurrentEvent = EventSystem.current; // 초기에 deisable인 경우가 있어서 start로
    }
}
