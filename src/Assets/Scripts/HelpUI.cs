/*
 * Help panel that only toggles its own GameObject; Init does nothing, and the close button just
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpUI : MonoBehaviour,IUIManager
{
    public void Init()
    {

    }
    public void Show()
    {
        this.transform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }

    public void CloseClick()
    {
        Hide();
    }
}
