/*
 * Builds and runs the 8 by 8 light-toggle puzzle: a touchable board and a smaller read-only demo
 * grid, both made from the same cell prefab. Init creates both grids once and lays them out from
 * the screen size. UpdateMapInfo then clears both grids and fills the demo with a pattern made by
 * seeded random clicks for the pass. A touch on a board cell reaches GridTouch through
 * BgGridCell.TouchCellEvent; GridTouch flips that cell and its neighbours and calls Game.WinEvent
 * when the board matches the demo. Init must run before the other methods, since they all index
 * the two arrays.
 */
using UnityEngine;

/// <summary>
/// 背景棋盘
/// </summary>
public class BgGrid : MonoBehaviour
{
    [SerializeField]
    private BgGridCell cellPrefab;
    /// <summary>
    /// Player board, indexed [row, col]; player touches flip its cells.
    /// </summary>
    private BgGridCell[,] cellsArr;
    /// <summary>
    /// Target pattern shown under demoNode; only RandomPassInfo changes it.
    /// </summary>
    private BgGridCell[,] cellsArrDemo;
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private Transform demoNode;

    /// <summary>
    /// Stacks demo text, a demo grid half the board's width, a gap and the board, shrinking the
    /// board if that stack is taller than the screen minus a bottom margin. Example for a 1080 by
    /// 1920 screen at canvas scale 1: bgWidth starts at 960, allHeight 1640 is cut to 1620, so
    /// bgWidth becomes (1620 - 200) / 1.5 ≈ 946.7, each cell is about 118.3 wide and the demo about
    /// 473.3 wide.
    /// </summary>
    public void Init()
    {
        float scale = canvas.transform.localScale.x;
        float panelTop = 100;
        float panelBottom = 200 * scale + panelTop; // 200安全距离
        float demoText = 100;//示例文字占用高度
        float spaceBetweenBgAndDemo = 100;//背景和示例的间隙
        cellsArr = new BgGridCell[GlobaleData.row, GlobaleData.col];
        cellsArrDemo = new BgGridCell[GlobaleData.row, GlobaleData.col];
        int windowWidth = Screen.width;
        int windowHeight = Screen.height;

        int bgBorder = 60;
        float bgrate = 0.5f;

        float bgWidth = windowWidth - (2 * bgBorder);
        float allHeight = bgWidth + (bgWidth * bgrate) + demoText + spaceBetweenBgAndDemo;
        allHeight = Mathf.Min(allHeight, windowHeight - panelBottom);
        bgWidth = (allHeight - (demoText + spaceBetweenBgAndDemo)) / (1 + bgrate);

        float bgCellWidth = bgWidth / GlobaleData.col;
        float demoWidth = bgWidth * bgrate;
        float bgx = -bgWidth * 0.5f;
        float bgy = (windowHeight * 0.5f) - demoText - demoWidth - spaceBetweenBgAndDemo;

        transform.localScale = new Vector3(1 / scale, 1 / scale, 1);
        for (int r = 0; r < GlobaleData.row; r++)
        {
            for (int c = 0; c < GlobaleData.col; c++)
            {
                var cell = GameObject.Instantiate(cellPrefab, transform);
                cell.SetContenSize(bgCellWidth);
                cell.row = r;
                cell.col = c;
                cellsArr[r, c] = cell;
                cell.IsSelected = false;
                cell.bgGrid = this;
                cell.isCanTouch = true;
                RectTransform rtrans = cell.GetComponent<RectTransform>();
                // Cells are placed from the top-left: columns run right from bgx and rows run down
                // from bgy.
                Vector2 v = new Vector2(bgx + (c * bgCellWidth), bgy - (r * bgCellWidth));
                rtrans.anchoredPosition = v;
            }
        }

        float demoCellWidth = demoWidth / GlobaleData.col;
        RectTransform demorans = demoNode.GetComponent<RectTransform>();
        Vector2 demov = new Vector2(0, (windowHeight * 0.5f) - demoText);
        demorans.anchoredPosition = demov;
        float demox = -demoWidth * 0.5f;
        float demoy = 0;

        for (int r = 0; r < GlobaleData.row; r++)
        {
            for (int c = 0; c < GlobaleData.col; c++)
            {
                var cell = GameObject.Instantiate(cellPrefab, demoNode.transform);
                cell.SetContenSize(demoCellWidth);
                cell.row = r;
                cell.col = c;
                cellsArrDemo[r, c] = cell;
                cell.IsSelected = false;
                cell.bgGrid = this;
                // Demo cells ignore touches, so only RandomPassInfo sets their state.
                cell.isCanTouch = false;
                RectTransform rtrans = cell.GetComponent<RectTransform>();
                Vector2 v = new Vector2(demox + (c * demoCellWidth), demoy - (r * demoCellWidth));
                rtrans.anchoredPosition = v;
            }
        }
    }

    public void Reseat()
    {
        for (int r = 0; r < GlobaleData.row; r++)
        {
            for (int c = 0; c < GlobaleData.col; c++)
            {
                cellsArr[r, c].IsSelected = false;
                cellsArrDemo[r, c].IsSelected = false;
            }
        }
    }

    public void UpdateMapInfo(int passId)
    {
        Reseat();
        RandomPassInfo(passId);
    }

    private void RandomPassInfo(int passId)
    {
        // Seeding from the pass number makes a pass produce the same pattern every time it is
        // played or reset; for example, pass 3 uses seed 9 + 6 + 100 = 115. This reseeds Unity's
        // shared Random state.
        int seed = passId * passId + 2 * passId + 100;
        UnityEngine.Random.InitState(seed);
        // The click count grows with the pass range. Range(1, 5) adds 1 to 4 and Range(1, 3) adds
        // 1 or 2, so pass 10 gets 9 or 10 clicks. Passes up to 5 use the pass number itself.
        int curCount = passId;
        if (passId <= 5)
        {
            curCount = passId;
        }
        else if (passId <= 15)
        {
            curCount = 8 + UnityEngine.Random.Range(1, 3);
        }
        else if (passId <= 35)
        {
            curCount = 13 + UnityEngine.Random.Range(1, 5);
        }
        else if (passId <= 55)
        {
            curCount = 18 + UnityEngine.Random.Range(1, 5);
        }
        else if (passId <= 85)
        {
            curCount = 22 + UnityEngine.Random.Range(1, 5);
        }
        else if (passId <= 125)
        {
            curCount = 27 + UnityEngine.Random.Range(1, 5);
        }
        else if (passId <= 175)
        {
            curCount = 30 + UnityEngine.Random.Range(1, 5);
        }
        else if (passId <= 200)
        {
            curCount = 37 + UnityEngine.Random.Range(1, 5);
        }
        else if (passId <= 250)
        {
            curCount = 45 + UnityEngine.Random.Range(1, 5);
        }
        else if (passId <= 300)
        {
            curCount = 55 + UnityEngine.Random.Range(1, 5);
        }
        else {
            curCount = 75 + UnityEngine.Random.Range(1, 5);
        }

        // Two clicks may hit the same cell and cancel out. The pattern comes only from clicks on
        // an all-white grid, and each click undoes itself, so the player can always reach it by
        // clicking the same cells.
        for (int i = 0; i < curCount; i++)
        {
            int randomRow = UnityEngine.Random.Range(0, GlobaleData.row);
            int randomCol = UnityEngine.Random.Range(0, GlobaleData.col);
            var curCell = cellsArrDemo[randomRow, randomCol];
            ClickGrid(curCell, true);
        }
    }

    /// <summary>
    /// Flips curCell and its up, down, left and right neighbours that lie inside the grid, so a
    /// corner click flips 3 cells, an edge click 4 and an inner click 5. Neighbours come from the
    /// demo array when isDemo is true and from the board otherwise, so curCell must come from the
    /// matching array.
    /// </summary>
    private void ClickGrid(BgGridCell curCell, bool isDemo)
    {
        curCell.IsSelected = !curCell.IsSelected;
        int roundMinRow = 0;
        int roundMinCol = 0;
        int roundMaxRow = GlobaleData.row - 1;
        int roundMaxCol = GlobaleData.col - 1;
        int curRow = curCell.row;
        int curCol = curCell.col;

        Vector2Int[] vec2s = {
            new Vector2Int(curRow,curCol-1),
            new Vector2Int(curRow,curCol+1),
            new Vector2Int(curRow-1,curCol),
            new Vector2Int(curRow+1,curCol),
        };

        for (var i = 0; i < vec2s.Length; i++)
        {
            var vec2 = vec2s[i];
            int r = vec2.x;
            int c = vec2.y;
            if (roundMinRow <= r &&
                r <= roundMaxRow &&
                roundMinCol <= c &&
                c <= roundMaxCol)
            {
                var cell = cellsArr[r, c];
                if (isDemo)
                {
                    cell = cellsArrDemo[r, c];
                }
                cell.IsSelected = !cell.IsSelected;
            }
        }
    }

    /// <summary>
    /// The win check runs after every touch; any touch that leaves the board equal to the demo ends
    /// the pass.
    /// </summary>
    public void GridTouch(BgGridCell curCell)
    {
        ClickGrid(curCell, false);
        if (IsWin())
        {
            Game.Instance.WinEvent();
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// True only when every board cell has the same selected state as the demo cell at the same
    /// position.
    /// </summary>
    private bool IsWin()
    {
        for (int r = 0; r < GlobaleData.row; r++)
        {
            for (int c = 0; c < GlobaleData.col; c++)
            {
                if (cellsArr[r, c].IsSelected != cellsArrDemo[r, c].IsSelected)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
