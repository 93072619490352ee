/*
 * Play screen that owns the puzzle grid. Init builds the grid once, and every Show regenerates the
 * current pass and its header.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUI : MonoBehaviour,IUIManager
{
    /// <summary>
    /// 这是背景的棋盘格子
    /// </summary>
    [SerializeField]
    private BgGrid bgGrid;

    /// <summary>
    /// 这是关卡右上角的文字
    /// </summary>
    [SerializeField]
    private Text passIdText;

    public void Init()
    {
        bgGrid.Init();
    }

    public void Show()
    {
        this.transform.gameObject.SetActive(true);
        var curPassId = Game.Instance.PassId;
        int totalPass =  GlobaleData.GetTotalPassSize(Game.Instance.GameMode);
        bgGrid.UpdateMapInfo(curPassId);
        // The header reads current/total, for example 3/456.
        passIdText.text = string.Format("{0}/{1}",  curPassId, totalPass);
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BackClick()
    {
        Game.Instance.GotoSelPassUI();
    }

    /// <summary>
    /// Re-entering the play state reruns Show, which clears the board and rebuilds the same seeded
    /// pattern.
    /// </summary>
    public void ResetClick()
    {
        Game.Instance.GotoPlayUI();
    }

    public void HelpClick()
    {
        Game.Instance.OpenHelpUI();
    }
}
