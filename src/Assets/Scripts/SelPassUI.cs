/*
 * Makes one pass cell per pass of the current game mode under the scroll content, numbered from 1,
 * and marks each cell open when its number is at most the saved pass. Init must run before
 * UpdateScrollCells, because only Init fills the cells array. Show and Hide only switch the panel
 * on and off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选关界面
/// </summary>
public class SelPassUI : MonoBehaviour,IUIManager
{
    [SerializeField]
    private PassCell cellPrefab;

    [SerializeField]
    private ScrollRect scrollRect;

    private PassCell[] cells;

    public void Init()
    {
        int totalPass = GlobaleData.GetTotalPassSize(Game.Instance.GameMode);
        cells = new PassCell[totalPass];
        for (int i = 0; i < totalPass; i++)
        {
            var cell = GameObject.Instantiate(cellPrefab, scrollRect.content);
            cell.PassId = i + 1;
            cells[i] = cell;
        }
    }

    public void Show()
    {
        this.transform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }

    public void UpdateScrollCells(bool isChangePos)
    {
        int savePassId = GameData.GetSavePassId(Game.Instance.GameMode);
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].IsOpen = cells[i].PassId <= savePassId;
        }

        if (isChangePos)
        {
            // This scrolls so the saved pass is in view, from 1 at the top to 0 at the bottom;
            // with 10 cells and saved pass 4, the position is 1 - 3/9 = 0.667.
            scrollRect.verticalNormalizedPosition = 1 - (savePassId - 1) / (float)(cells.Length - 1);
        }
    }
}
