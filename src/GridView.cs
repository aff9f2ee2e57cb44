/*
 * Shows a large grid of items inside an NGUI scroll view, keeping GameObjects only for the items
 * in view. ReloadData asks the caller for the item count and sizes and records each item's start
 * and extent along the scroll axis. It then sizes the scroll bounds and the drag child, and hooks
 * the panel's clip move to Refresh. Refresh turns the clip offset into a span of item indices,
 * hands back items that left it through returnItemHandler, and takes new ones from getItemHandler,
 * binding and placing them. Items are keyed by a flat index that IndexToRowCol and RowColToIndex
 * map to cells. ReloadData must run first so that Refresh, MoveToItemPos and Clear have a scroll
 * view and buffer to use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//to use GetComponent<>
[RequireComponent(typeof(ScrollView))]
public class GridView : MonoBehaviour
{
	/// <summary>
	/// A span on one axis. For float ranges it is an item's start and size in pixels; for int
	/// ranges it is the first visible index and how many follow.
	/// </summary>
	public class Range<T>
	{
		public T offset,length;
	}

	/// <summary>
	/// getItemHandler must hand back a GameObject for a cell and returnItemHandler takes it back;
	/// the grid does not instantiate items itself.
	/// </summary>
	public delegate UnityEngine.GameObject GetItem(int row,int col);
	public delegate void ReturnItem(UnityEngine.GameObject item,int row,int col);

	public delegate int GetItemCount();
	public delegate void UpdateItemData(UnityEngine.GameObject item,int row,int col);
	public delegate void AfterAddItem(UnityEngine.GameObject item,int row,int col);

	/// <summary>
	/// These two, getItemCountHandler and updateItemDataHandler are called without a null check, so
	/// all four must be set before ReloadData; afterAddItemHandler is optional.
	/// </summary>
	public GetItem getItemHandler = null;
	public ReturnItem returnItemHandler = null;

	public GetItemCount getItemCountHandler = null;
	/// <summary>
	/// updateItemDataHandler binds data each time an item comes into view, and on a forced refresh
	/// also to items already shown.
	/// </summary>
	public UpdateItemData updateItemDataHandler = null;
	public AfterAddItem afterAddItemHandler = null;

    public delegate int GetItemHeight(int row,int col);
    public delegate int GetItemWidth(int row,int col);

    /// <summary>
    /// When these are null, GetActualItemWidth and GetActualItemHeight fall back to cellWidth and
    /// cellHeight for every cell.
    /// </summary>
    public GetItemHeight getItemHeightHandler = null;
    public GetItemWidth getItemWidthHandler = null;

    public int cellHeight = 100;
    public int cellWidth = 100;

    /// <summary>
    /// Intervals are the gaps added between neighbouring cells; offsets shift the whole grid right
    /// and down from the clip region's top-left corner. depth goes to the drag child's widget.
    /// </summary>
    public int horizontalInterval;
    public int verticalInterval;
    public int horizontalOffset;
    public int verticalOffset;
    public int depth;
    /// <summary>
    /// colLimit is items per row when scrolling vertically, and rowLimit is items per column when
    /// scrolling horizontally. IndexToRowCol divides by the one in use, so it must be at least 1.
    /// </summary>
    public int colLimit = 3;
	public int rowLimit = 1;
    
	protected ScrollView scrollView = null;
	/// <summary>
	/// One entry per item index, built in ReloadData: its start and its width or height along the
	/// scroll axis, counted from the first row or column without the offset. Items in the same row
	/// or column share a start, so starts never decrease, which the scans in CalcVisibleItemRange
	/// rely on.
	/// </summary>
	protected List<Range<float>> itemRangeBuffer = null;

	/// <summary>
	/// Maps index to GameObject for every item now shown; Refresh adds and removes entries and
	/// Clear empties it.
	/// </summary>
	private Dictionary<int,UnityEngine.GameObject> currentItems = new Dictionary<int,UnityEngine.GameObject> ();


	/// <summary>
	/// baseClipRegion holds centre x, y and then width, height, so the corner is the centre minus
	/// half the width and plus half the height (y grows upward). Example: region (0, 0, 400, 600)
	/// gives (-200, 300).
	/// </summary>
	private Vector3 CalcTopLeft()
	{
		Vector4 region = scrollView.panel.baseClipRegion;
		return new Vector3 (region.x -
			               region.z / 2f
			               ,region.y +
			               region.w / 2f
			               ,0f);
	}

	/// <summary>
	/// Each total is raised to at least the clip size, so content shorter than the view still fills
	/// it. The box is then centred half its size right of and below the top-left corner. The same
	/// box goes to the scroll view, to a BoxCollider on Content and to Content's top-left pivoted
	/// UIWidget.
	/// </summary>
	protected void SetBounds(float totalWidth,float totalLength)
	{
		Vector3 topLeft = CalcTopLeft ();

        var clipRegion = scrollView.panel.baseClipRegion;

        totalLength = Mathf.Max(totalLength, clipRegion.w);
        totalWidth = Mathf.Max(totalWidth, clipRegion.z);
        Vector3 pos = new Vector3(topLeft.x + totalWidth / 2f, topLeft.y - totalLength / 2f, 0f);
		Vector3 size = new Vector3 (totalWidth, totalLength, 0f);
		scrollView.SetBounds (new Bounds(pos,size ));
		var c = Content.gameObject.GetOrAddComponent<BoxCollider>();
		c.center = pos;
		c.size = size;

        var widget = Content.gameObject.GetOrAddComponent<UIWidget>();
        widget.rawPivot = UIWidget.Pivot.TopLeft;
        widget.width = (int)size.x;
        widget.height = (int)size.y;
        widget.depth = depth;
	}

	private int GetActualItemWidth(int row,int col)
	{
		int itemWidth = cellWidth;
		if (getItemWidthHandler != null) {
			itemWidth = getItemWidthHandler (row, col);
		}
		return itemWidth;
	}

	private int GetActualItemHeight(int row,int col)
	{
		int itemHeight = cellHeight;
		if (getItemHeightHandler != null) {
			itemHeight = getItemHeightHandler (row, col);
		}
		return itemHeight;
	}

	/// <summary>
	/// The cell's corner is found by adding the heights of the rows above it in the same column and
	/// the widths of the columns left of it in the same row, plus one interval per step and the
	/// offset. Example: row 2, col 1, 100 by 100 cells, intervals 10, offsets 5 give hPos 5+10+100
	/// = 115 and vPos 5+20+200 = 225, so the item is placed at top-left plus (115, -225).
	/// </summary>
	private void PositionItem(UnityEngine.GameObject item,int row,int col)
	{
		int offsetAccumulateY = 0;
		for (int i = 0; i < row; ++i) {
			var itemHeight = GetActualItemHeight (i, col);
			offsetAccumulateY += itemHeight;
		}

		int offsetAccumulateX = 0;
		for (int i = 0; i < col; ++i) {
			var itemWidth = GetActualItemWidth (row, i);
			offsetAccumulateX += itemWidth;
		}

		int hPos = horizontalOffset + col * horizontalInterval + offsetAccumulateX ;
		int vPos = verticalOffset + row * verticalInterval + offsetAccumulateY;
		item.transform.localPosition = CalcTopLeft () + new Vector3 (hPos,-vPos ,0f);
	}

	/// <summary>
	/// Gives the visible stretch in the same units as itemRangeBuffer. Vertically the clip offset's
	/// y is negated because panel y grows upward while buffer offsets grow downward.
	/// </summary>
	private Range<float> CalcVisibleRange()
	{	
		var region = scrollView.panel.finalClipRegion;

		if (scrollView.movement == UIScrollView.Movement.Horizontal) {
			return new Range<float> () {
				offset = scrollView.panel.clipOffset.x,
				length = region.z
			};
		} else {
            return new Range<float>()
            {
                offset = -scrollView.panel.clipOffset.y,
                length = region.w,
            };
        }
	}

	/// <summary>
	/// first is the lowest index whose end lies past the view's start, or the last index if none
	/// does. Horizontally, last is the highest index starting before the view's end, falling back
	/// to first. Vertically, last is the first index from first on that starts past the view's end,
	/// or the last index, so one item beyond the edge is included. Example (vertical, one column,
	/// height 100, interval 10, view from 150, 200 long): starts 0, 110, 220, 330, 440 give first 1
	/// and last 4. An empty buffer gives length 0.
	/// </summary>
	private Range<int> CalcVisibleItemRange()
	{
		var range = CalcVisibleRange ();

		if (itemRangeBuffer.Count > 0) {
			if (scrollView.movement == UIScrollView.Movement.Horizontal) {

				int first = itemRangeBuffer.Count - 1;
				for (int i = 0; i < itemRangeBuffer.Count; ++i) {
					if (itemRangeBuffer [i].offset + itemRangeBuffer [i].length > range.offset) {
						first = i;
						break;
					}
				}
				  
				int last = -1;
				for (int i = itemRangeBuffer.Count - 1; i >= 0; --i) {
					if (itemRangeBuffer [i].offset < range.offset + range.length) {
						last = i;
						break;
					}
				}
				if (last < 0) {
					last = first;
				}

				return new Range<int> () {
					offset = first,
					length = last - first + 1
				};
            }
            else
            {
                //find first in [first, last]
                int first = itemRangeBuffer.Count - 1;
                for (int i = 0; i < itemRangeBuffer.Count; ++i)
                {
                    if (itemRangeBuffer[i].offset + itemRangeBuffer[i].length > range.offset)
                    {
                        first = i;
                        break;
                    }
                }

                int last = itemRangeBuffer.Count - 1;
                for (int i = first; i < itemRangeBuffer.Count; ++i)
                {
                    if (itemRangeBuffer[i].offset > range.offset + range.length)
                    {
                        last = i;
                        break;
                    }
                }

                return new Range<int>()
                {
                    offset = first,
                    length = last - first + 1
                };
            }
		} else {
            return new Range<int>()
            {
                offset = 0,
                length = 0
            };
        }
	}

	/// <summary>
	/// Name looked up under this grid so an existing drag child is reused.
	/// </summary>
	public const string GridListDragContentName = "DragContent";

    //(用于接收手势)
    private UIDragScrollView _content = null;
    /// <summary>
    /// Found, or else created, on first access: a child that catches drags, with its widget at the
    /// grid's depth.
    /// </summary>
    public UIDragScrollView Content
	{
		get{
			if (_content == null) {
				var t = this.transform.Find (GridListDragContentName);
				if (t == null) {
					var c = new GameObject (GridListDragContentName);
                    // Parented without keeping world position, so it sits at the grid's local
                    // origin.
                    c.transform.SetParent (gameObject.transform, false);
                    _content = c.GetOrAddComponent<UIDragScrollView>();
                    var widget = _content.gameObject.GetOrAddComponent<UIWidget>();
                    widget.depth = depth;
				} else {
					_content = t.gameObject.GetOrAddComponent<UIDragScrollView>();
				}
			}
            return _content;
		}
	}

	/// <summary>
	/// Horizontal grids fill each column of rowLimit cells top to bottom; vertical ones fill each
	/// row of colLimit cells left to right. Example: vertical with colLimit 3, index 7 gives row 2,
	/// col 1, and RowColToIndex(2, 1) gives 7 back.
	/// </summary>
	public void IndexToRowCol(int index,out int row,out int col)
	{
		if (scrollView.movement == UIScrollView.Movement.Horizontal) {
			col = index / rowLimit;
			row = index % rowLimit;
        } else
        {
            row = index / colLimit;
            col = index % colLimit;
        }
    }

    public int RowColToIndex(int row,int col)
    {
        if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            return col * rowLimit + row;
        }
        else
        {
            return row * colLimit + col;
        }
    }

	/// <summary>
	/// Parents the item under the grid keeping its local transform, then lets afterAddItemHandler
	/// adjust it before Refresh binds data and positions it.
	/// </summary>
	protected virtual void AddChild(UnityEngine.GameObject item,int row,int col)
	{
		item.transform.SetParent (this.gameObject.transform,false);
		if (afterAddItemHandler != null) {
			afterAddItemHandler (item,row,col);
		}
	}

	/// <summary>
	/// Items outside the visible index span are returned. Items inside it but not shown are
	/// fetched, bound, placed and recorded. forceRefresh also rebinds and repositions those already
	/// shown. Indices to drop are gathered first because currentItems cannot change while it is
	/// enumerated.
	/// </summary>
	protected void Refresh(bool forceRefresh)
	{
		Range<int> range = CalcVisibleItemRange ();

		//Remove invisible items
		List<int> toRemove = new List<int> ();
		foreach (var item in currentItems) {
			var index = item.Key;
			if (range.offset > index
				|| (range.offset + range.length -1) < index) {
				toRemove.Add (index);
			}
		}

		int row = 0;
		int col = 0;
        foreach (var index in toRemove) {
            IndexToRowCol(index, out row, out col);

            // If the current touch presses something under the item's parent (the grid, after
            // AddChild), the press is moved to the drag child before the item is handed back.
            // _content is read directly here; SetBounds in ReloadData creates it through Content.
            if (UICamera.currentTouch != null && UICamera.currentTouch.pressed != null 
				&& UICamera.currentTouch.pressed.transform.IsChildOf(currentItems[index].transform.parent)) {
				UICamera.currentTouch.pressed = _content.gameObject;
			}

            returnItemHandler(currentItems[index], row, col);
            currentItems.Remove (index);
        }

		//Add visible items
        for (int i = range.offset; i < range.offset + range.length; ++i)
        {
            IndexToRowCol(i, out row, out col);

            if (!currentItems.ContainsKey(i))
            {
              
                // getItemHandler is called only for indices not yet in currentItems, so each index
                // has at most one live item.
                var item = getItemHandler(row, col);
               
                AddChild(item, row, col);
                updateItemDataHandler(item, row, col);
               
                PositionItem(item, row, col);
               
                currentItems.Add(i, item);
            }
            else if (forceRefresh)
            {
                updateItemDataHandler(currentItems[i], row, col);
                PositionItem(currentItems[i], row, col);
            }
        }
	}

	/// <summary>
	/// Rebuilds everything from the handlers: the item count, every item's extent along the scroll
	/// axis, the scroll bounds and the shown items. The clip move hook is assigned rather than
	/// added, so calling this again does not stack refreshes.
	/// </summary>
	public void ReloadData()
	{
        scrollView = this.GetComponent<ScrollView>();
        scrollView.panel.onClipMove = (UIPanel panel) =>
        {
            Refresh(false);
        };

		int count = getItemCountHandler ();

		itemRangeBuffer = new List<Range<float>> (count);

		float offset = 0;

		if (scrollView.movement == UIScrollView.Movement.Horizontal) {
			//Compute item ranges
			int col = 0;
			// Each column takes up to rowLimit items, each with its own width for that row, all at
			// the column's start; the column then advances by row 0's width plus the interval.
			// Stopping when the flat index reaches count leaves exactly count entries in index
			// order. Example: rowLimit 2, count 5, widths 100, interval 10 give starts 0, 0, 110,
			// 110, 220.
			while (true) {
				bool finished = false;
                for (int i = 0; i < rowLimit; ++i) {

					if (col * rowLimit + i == count) {
						finished = true;
						break;
					}

                    var range = new Range<float>();
                    range.offset = offset;
                    range.length = GetActualItemWidth(i, col);

                    itemRangeBuffer.Add(range);
                }

				if (finished) {
					break;
                }

                offset += GetActualItemWidth(0, col) + horizontalInterval;
                ++col;

            }

            // The total is the last item's end plus horizontalOffset, while the height is kept at
            // the clip height. With no items, offset is still 0.
            float totalWidth = 0;
            if (count > 0)
            {
                totalWidth = itemRangeBuffer[count - 1].offset + itemRangeBuffer[count - 1].length;
                totalWidth += horizontalOffset;
            }
            else
            {
                totalWidth = offset;
            }
			SetBounds (totalWidth, scrollView.panel.baseClipRegion.w);

		} else if(scrollView.movement == UIScrollView.Movement.Vertical) {
            int row = 0;
			// Same walk per row: colLimit items share the row's start, and the row advances by
			// column 0's height plus verticalInterval. Example: colLimit 3, count 7, height 100,
			// interval 10 give row starts 0, 110, 220 and a total of 220 + 100 + verticalOffset +
			// 10.
			while (true) {
				bool finished = false;
                for (int i = 0; i < colLimit; ++i)
                {
                    if (row * colLimit + i == count)
                    {
                        finished = true;
                        break;
                    }

                    var range = new Range<float>();
                    range.offset = offset;
                    range.length = GetActualItemHeight(row, i);

                    itemRangeBuffer.Add(range);
                }

                if (finished)
                {
                    break;
                }

                offset += GetActualItemHeight(row, 0) + verticalInterval;
                ++row;
            }

            float totalLength = 0;
            if (count > 0)
            {
                totalLength = itemRangeBuffer[count - 1].offset + itemRangeBuffer[count - 1].length;
                totalLength += verticalOffset + verticalInterval;
            }
            else
            {
                totalLength = verticalOffset + offset;
            }

            SetBounds (scrollView.panel.baseClipRegion.z,totalLength);
		}
		else {
			// The buffer stays empty here, so the Refresh below returns any shown items and adds
			// none.
			Debug.LogError ("Not supported!");
        }

                
        Refresh(true);
	}

	/// <summary>
	/// Returns every shown item through returnItemHandler and forgets it. The buffer and bounds are
	/// kept, so the next Refresh fetches the visible items again.
	/// </summary>
	public void Clear()
	{
		foreach (var child in currentItems) {
			int row = 0;
			int col = 0;
			IndexToRowCol (child.Key, out row, out col);
			returnItemHandler (child.Value, row, col);		
		}
		currentItems.Clear ();
	}

	/// <summary>
	/// The view is reset first, then moved to where PositionItem puts the item: the offset plus
	/// index times this item's size and the interval. Row 4 with height 100, verticalInterval 10
	/// and verticalOffset 5 moves 445 up.
	/// </summary>
	public void MoveToItemPos(int index)
	{
		int row = 0;
		int col = 0;
		IndexToRowCol (index, out row, out col);

		scrollView.ResetPosition ();

		float targetPos = 0;
		if (scrollView.movement == UIScrollView.Movement.Horizontal) {
            targetPos = horizontalOffset + col * (GetActualItemWidth(row, col) + horizontalInterval);
            scrollView.MoveRelative (Vector3.left * targetPos);
        } else {
            targetPos = verticalOffset + row * (GetActualItemHeight(row, col) + verticalInterval);
            scrollView.MoveRelative (Vector3.up * targetPos);
		}

		// Rebinds and places the items for the new view.
		Refresh(true);
	}

    /// <summary>
    /// scrollView is set only by ReloadData, so before that call this does nothing.
    /// </summary>
    public void ResetPosition()
    {
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }

}
