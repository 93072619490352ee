/*
 * Central state machine and singleton for the game's screens. Awake registers Instance and calls
 * Init on every UI panel, and Start opens the main screen. After that, each Goto method calls
 * SetGameState, which shows one panel, hides the others and runs the side effects of entering that
 * state. The current pass and mode live here and are read by PlayUI and ResultUI when they are
 * shown, so PassId must be set before entering the play state.
 */
using UnityEngine;

public enum GameState
{
    GameState_mainUI,
    GameState_selPassUI,
    GameState_playUI,
    GameState_resultUI
}

public enum GameMode
{
    GameMode_001,
    GameMode_002
}

public class Game : MonoBehaviour
{
    public static Game Instance;
    [SerializeField]
    private MainUI mainUI;
    [SerializeField]
    private PlayUI playUI;
    [SerializeField]
    private SelPassUI selPassUI;
    [SerializeField]
    private ResultUI resultUI;
    [SerializeField]
    private HelpUI helpUI;

    [SerializeField]
    private MustSeeAds mustads;

    private GameState curGameState;

    /// <summary>
    /// Set by BeginGame and used once by the next pass-selection entry, which hands it to
    /// UpdateScrollCells and then resets it.
    /// </summary>
    private bool isChangePassPos;

    public int PassId { get; private set; }
    public GameMode GameMode { get; set; }

    public GameState GameState
    {
        get { return curGameState; }
    }

    public PlayUI PlayUI
    {
        get
        {
            return playUI;
        }
    }
    public MainUI MainUI
    {
        get
        {
            return mainUI;
        }
    }

    public SelPassUI SelPassUI
    {
        get
        {
            return selPassUI;
        }
    }

    public ResultUI ResultUI
    {
        get
        {
            return resultUI;
        }
    }

    public HelpUI HelpUI
    {
        get
        {
            return helpUI;
        }
    }

    private void Awake()
    {
        Instance = this;
        curGameState = GameState.GameState_mainUI;
        MainUI.Init();
        PlayUI.Init();
        SelPassUI.Init();
        ResultUI.Init();
        HelpUI.Init();
    }

    // Start is called before the first frame update
    void Start()
    {
        GotoMainUI();
        GameData.OpenAll();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetGameState(GameState state)
    {
        curGameState = state;
        switch (state)
        {
            case GameState.GameState_mainUI:
                MainUI.Show();
                SelPassUI.Hide();
                PlayUI.Hide();
                ResultUI.Hide();
                HelpUI.Hide();
                break;
            case GameState.GameState_selPassUI:
                AdsManager.Instance.Ready();
                MainUI.Hide();
                SelPassUI.Show();
                PlayUI.Hide();
                ResultUI.Hide();
                HelpUI.Hide();
                SelPassUI.UpdateScrollCells(isChangePassPos);
                isChangePassPos = false;
                break;
            case GameState.GameState_playUI:
                // Ads are preloaded on entering pass selection and play, so a load can finish
                // before the result screen shows one.
                AdsManager.Instance.Ready();
                MainUI.Hide();
                SelPassUI.Hide();
                PlayUI.Show();
                ResultUI.Hide();
                HelpUI.Hide();
                break;
            case GameState.GameState_resultUI:
                // PlayUI is not hidden in this state. Completing pass p saves p + 1 as the highest
                // open pass, before ResultUI.Show reads that value.
                GameData.CompletePoints(GameMode, PassId + 1);
                MainUI.Hide();
                SelPassUI.Hide();
                ResultUI.Show();
                HelpUI.Hide();
                // Passes below 2 show no ad. From pass 2 on, passes divisible by 3 get the
                // full-screen video and the rest get the interstitial, e.g. 2 gets the
                // interstitial, 3 the video and 4 the interstitial.
                if (PassId >= 2) {
                    if (PassId % 3 != 0)
                    {
                        mustads.Open(AdsType.AdsType_Intersititial);
                    }
                    else
                    {
                        mustads.Open(AdsType.AdsType_fullScreenVideoAd);
                    }
                }
                break;
        }
    }

    public void GotoMainUI()
    {
        SetGameState(GameState.GameState_mainUI);
    }

    public void GotoSelPassUI()
    {
        SetGameState(GameState.GameState_selPassUI);
    }

    public void GotoPlayUI()
    {
        SetGameState(GameState.GameState_playUI);
    }

    public void GotoNextPlayUI()
    {
        int totalPassId = GlobaleData.GetTotalPassSize(GameMode);
        // Moves on only while PassId is below the mode's total of 456, so the last pass stays
        // where it is.
        if (PassId < totalPassId)
        {
            PassId++;
            GotoPlayUI();
        }
    }

    public void GotoResultUI()
    {
        SetGameState(GameState.GameState_resultUI);
    }

    public void BeginGame()
    {
        GameMode = GameMode.GameMode_001;
        isChangePassPos = true;
        GotoSelPassUI();
    }

    public void PlayPass(int passId)
    {
        PassId = passId;
        GotoPlayUI();
    }

    public void WinEvent()
    {
        GotoResultUI();
    }

    public void OpenHelpUI()
    {
        HelpUI.Show();
    }
    public void CloseHelpUI()
    {
        HelpUI.Hide();
    }
}
