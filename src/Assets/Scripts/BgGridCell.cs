/*
 * One square of the puzzle grid. Its IsSelected setter repaints the Image black or white and
 * empties the child named "Text". Touches are forwarded to the owning BgGrid only when isCanTouch
 * is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgGridCell : MonoBehaviour
{
    public int row;
    public int col;
    public BgGrid bgGrid;
    private bool _isSeledted;
    public bool isCanTouch = true;

    public bool IsSelected
    {
        set
        {
            _isSeledted = value;
            UpdateColor(_isSeledted);
        }
        get
        {
            return _isSeledted;
        }
    }

    private void UpdateColor(bool isSelected)
    {
        if (isSelected)
        {
            this.GetComponent<Image>().color = Color.black;
        }
        else
        {
            this.GetComponent<Image>().color = Color.white;
        }
        this.transform.Find("Text").GetComponent<Text>().text = string.Empty;
    }

    private void UpdateInfo()
    {
    }

    public void SetContenSize(float width)
    {
        this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, width);
    }

    public void TouchCellEvent()
    {
        // Demo cells have isCanTouch set to false, so their touches are dropped here.
        if (!isCanTouch) return;

        bgGrid.GridTouch(this);
    }
}
