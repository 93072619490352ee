/*
 * Result screen shown after a pass is won; it offers back, replay and next actions, all routed to
 * Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultUI : MonoBehaviour,IUIManager
{
    [SerializeField]
    private Button nextBtn;

    public void Init()
    {

    }

    public void Show()
    {
        this.transform.gameObject.SetActive(true);
        var savePassId = GameData.GetSavePassId(Game.Instance.GameMode);
        var nextPassId = Game.Instance.PassId + 1;
        // Next is shown only if the following pass is open. Game saves that pass before Show runs,
        // so the button stays hidden only after the last pass, because 457 is above the 456 total
        // and is never saved.
        if (nextPassId<= savePassId)
        {
            this.nextBtn.gameObject.SetActive(true);
        }
        else
        {
            this.nextBtn.gameObject.SetActive(false);
        }
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }

    public void BackClick()
    {
        Game.Instance.GotoSelPassUI();
    }

    public void RefreshClick()
    {
        Game.Instance.GotoPlayUI();
    }

    public void NextClick()
    {
        Game.Instance.GotoNextPlayUI();
    }
}
