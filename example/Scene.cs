// The Unity player's part, which the game's scene file and Unity do in the real game: builds the
// scene's objects, sets their serialized fields, sends Awake then Start, gives each typed command
// to the top shown panel as a tap on its button would, and describes what the screens show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// The help text for each panel type. Do's default case and Describe's header look it up by the
    /// top panel's type, so each type in panels needs an entry here.
    /// </summary>
    private static readonly Dictionary<Type, string> commands = new Dictionary<Type, string>
    {
        [typeof(MainUI)] = "begin",
        [typeof(SelPassUI)] = "pass N",
        [typeof(PlayUI)] = "touch R C, reset, back, help",
        [typeof(ResultUI)] = "next, refresh, back",
        [typeof(HelpUI)] = "close",
    };

    public readonly AdsManager ads;
    /// <summary>The panels, bottom to top: a later one covers the earlier ones.</summary>
    public readonly MonoBehaviour[] panels;
    public readonly Transform passes;
    public readonly ScrollRect scroll;
    public readonly Transform board;
    public readonly Transform target;
    public readonly Text passText;
    public readonly GameObject next;

    /// <summary>
    /// Every serialized field is set before any Awake, because Awake and Start are sent only at the
    /// end of the constructor.
    /// </summary>
    public Scene()
    {
        var canvas = new GameObject("Canvas");
        var canvasComponent = canvas.AddComponent<Canvas>();
        var mainUI = Child(canvas, "MainUI").AddComponent<MainUI>();
        var selPassUI = Child(canvas, "SelPassUI").AddComponent<SelPassUI>();
        var playUI = Child(canvas, "PlayUI").AddComponent<PlayUI>();
        var resultUI = Child(canvas, "ResultUI").AddComponent<ResultUI>();
        var helpUI = Child(canvas, "HelpUI").AddComponent<HelpUI>();
        panels = new MonoBehaviour[] { mainUI, selPassUI, playUI, resultUI, helpUI };

        // The two prefabs are never parented, so Tree does not reach them and they get no Awake or
        // Start; they serve only as templates that Instantiate copies.
        var boardCellPrefab = new GameObject("BgGridCell");
        boardCellPrefab.AddComponent<Image>();
        var boardCell = boardCellPrefab.AddComponent<BgGridCell>();
        Child(boardCellPrefab, "Text").AddComponent<Text>();

        var passCellPrefab = new GameObject("PassCell");
        var passCell = passCellPrefab.AddComponent<PassCell>();
        Set(passCell, "btn", passCellPrefab.AddComponent<Button>());
        Set(passCell, "text", passCellPrefab.AddComponent<Text>());

        scroll = Child(selPassUI.gameObject, "Scroll").AddComponent<ScrollRect>();
        // passes is the same transform as scrollRect.content, so the cells SelPassUI.Init creates
        // there are what the pass command and OpenPasses count.
        scroll.content = Child(scroll.gameObject, "Content").transform;
        passes = scroll.content;
        Set(selPassUI, "cellPrefab", passCell);
        Set(selPassUI, "scrollRect", scroll);

        var bgGrid = Child(playUI.gameObject, "BgGrid").AddComponent<BgGrid>();
        board = bgGrid.transform;
        target = Child(playUI.gameObject, "Demo").transform;
        passText = Child(playUI.gameObject, "PassIdText").AddComponent<Text>();
        Set(bgGrid, "cellPrefab", boardCell);
        Set(bgGrid, "canvas", canvasComponent);
        Set(bgGrid, "demoNode", target);
        Set(playUI, "bgGrid", bgGrid);
        Set(playUI, "passIdText", passText);

        next = Child(resultUI.gameObject, "NextBtn");
        Set(resultUI, "nextBtn", next.AddComponent<Button>());

        var gameObject = new GameObject("Game");
        var game = gameObject.AddComponent<Game>();
        ads = gameObject.AddComponent<AdsManager>();
        ads.information = Child(gameObject, "Information").AddComponent<Text>();
        Set(game, "mainUI", mainUI);
        Set(game, "playUI", playUI);
        Set(game, "selPassUI", selPassUI);
        Set(game, "resultUI", resultUI);
        Set(game, "helpUI", helpUI);
        Set(game, "mustads", gameObject.AddComponent<MustSeeAds>());

        // Tree goes depth first, each parent before its children, and the canvas before the Game
        // object, so the panels wake before Game. Every object gets Awake before any object gets
        // Start.
        var all = Tree(canvas).Concat(Tree(gameObject)).ToList();
        all.ForEach(o => o.SendMessage("Awake"));
        all.ForEach(o => o.SendMessage("Start"));
    }

    /// <summary>
    /// The last active entry in panels order is the one drawn on top. Last throws if no panel is
    /// active.
    /// </summary>
    public MonoBehaviour Top => panels.Last(panel => panel.gameObject.activeSelf);

    /// <summary>Taps the top panel's button for the command; says why when nothing happens.</summary>
    public string Do(string line)
    {
        // Runs of spaces are dropped, so "  pass   3 " gives ["pass", "3"], and a blank line gives
        // no message.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        // A word that is not a number becomes -1, which fails every range check below; for example
        // "pass x" gets the range message.
        var numbers = words.Skip(1).Select(word => int.TryParse(word, out var number) ? number : -1).ToArray();
        // The command is matched against the top panel only, so a command that belongs to a
        // covered panel falls through to the default case.
        switch (Top, words[0])
        {
            case (MainUI ui, "begin"): ui.Begin(); break;
            case (SelPassUI, "pass"):
                // Passes are numbered from 1 here, but children are indexed from 0.
                if (numbers.Length != 1 || numbers[0] < 1 || numbers[0] > passes.childCount) return "pass takes a number from 1 to " + passes.childCount;
                var cell = passes.GetChild(numbers[0] - 1);
                // A cell whose button is not interactable is refused, as a real tap would do
                // nothing.
                if (!cell.GetComponent<Button>().interactable) return "pass " + numbers[0] + " is locked";
                cell.GetComponent<PassCell>().cellTouchEvent();
                break;
            case (PlayUI, "touch"):
                // Cells are counted row by row; with 8 columns, "touch 2 3" picks child 2*8+3 =
                // 19.
                if (numbers.Length != 2 || numbers[0] < 0 || numbers[0] >= GlobaleData.row || numbers[1] < 0 || numbers[1] >= GlobaleData.col)
                    return "touch takes a row and a column, each from 0 to 7";
                board.GetChild(numbers[0] * GlobaleData.col + numbers[1]).GetComponent<BgGridCell>().TouchCellEvent();
                break;
            case (PlayUI ui, "reset"): ui.ResetClick(); break;
            case (PlayUI ui, "back"): ui.BackClick(); break;
            case (PlayUI ui, "help"): ui.HelpClick(); break;
            case (ResultUI ui, "next"):
                // A hidden next button cannot be tapped, so the command is refused.
                if (!next.activeSelf) return "next is hidden";
                ui.NextClick();
                break;
            case (ResultUI ui, "refresh"): ui.RefreshClick(); break;
            case (ResultUI ui, "back"): ui.BackClick(); break;
            case (HelpUI ui, "close"): ui.CloseClick(); break;
            default: return "no command '" + words[0] + "' on " + Top.GetType().Name + "; its commands: " + commands[Top.GetType()] + ", quit";
        }
        return null;
    }

    /// <summary>What the shown panels show, bottom to top, then the ads status.</summary>
    public string Describe()
    {
        var text = new StringBuilder();
        // Panels are walked in panels order, so the covered panels print first and the top one
        // prints last.
        foreach (var panel in panels.Where(panel => panel.gameObject.activeSelf))
        {
            text.AppendLine("== " + panel.GetType().Name + (panel == Top ? " (commands: " + commands[panel.GetType()] + ", quit)" : ""));
            switch (panel)
            {
                case SelPassUI:
                    var open = OpenPasses();
                    // Only the lowest and highest open pass numbers are printed, not each one. Min
                    // and Max need at least one open pass, and they throw when there is none.
                    text.AppendLine($"passes 1..{passes.childCount}, open: {open.Min()}..{open.Max()}, scroll {scroll.verticalNormalizedPosition:0.000} (1 top, 0 bottom)");
                    break;
                case PlayUI:
                    text.AppendLine("pass " + passText.text + "\ntarget    board");
                    for (int r = 0; r < GlobaleData.row; r++)
                    {
                        // The target pattern and the board are printed side by side, one row of
                        // each per line.
                        text.AppendLine(Row(target, r) + "  " + Row(board, r));
                    }
                    break;
                case ResultUI:
                    text.AppendLine(next.activeSelf ? "next shows" : "next hidden");
                    break;
            }
        }
        return text.AppendLine("ads: " + ads.information.text).ToString();
    }

    public List<int> OpenPasses()
    {
        // The result is in child order, which is pass order because Init adds the cells in that
        // order.
        return Cells(passes).Select(cell => cell.GetComponent<PassCell>()).Where(cell => cell.IsOpen).Select(cell => cell.PassId).ToList();
    }

    private static string Row(Transform grid, int r)
    {
        // Row r covers children r*col to r*col+col-1; for example, with 8 columns, row 2 covers
        // children 16 to 23.
        return string.Concat(Cells(grid).Skip(r * GlobaleData.col).Take(GlobaleData.col)
            .Select(cell => IsDark(cell) ? '#' : '.'));
    }

    public static bool IsDark(Transform cell)
    {
        // Record struct equality compares all four channels, so only exact opaque black prints
        // '#'; gray, white and any other color print '.'.
        return cell.GetComponent<Image>().color == Color.black;
    }

    private static IEnumerable<Transform> Cells(Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
    }

    private static IEnumerable<GameObject> Tree(GameObject root)
    {
        return Cells(root.transform).SelectMany(child => Tree(child.gameObject)).Prepend(root);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>Sets a serialized field, as the scene file does.</summary>
    private static void Set(object component, string field, object value)
    {
        // GetField searches the runtime type, so it finds private fields that type declares but
        // not private fields of its base classes. A name that is not found gives null, and then
        // SetValue throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
