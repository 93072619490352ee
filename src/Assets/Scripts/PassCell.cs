/*
 * One button of the pass list. Setting IsOpen toggles the button's interactivity and greys out the
 * text of closed passes. Setting PassId writes the number as the label, and a touch starts that
 * pass through Game.Instance.PlayPass.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassCell : MonoBehaviour
{
    public Game gameControl;

    [SerializeField]
    private Button btn;

    [SerializeField]
    private Text text;

    private bool isOpen;
    public bool IsOpen
    {
        set
        {
            isOpen = value;
            this.btn.interactable = isOpen;
            if (isOpen)
            {
                this.text.color = Color.black;
            }
            else
            {
                this.text.color = Color.gray;
            }
        }
        get
        {
            return isOpen;
        }
    }

    private int passId;
    public int PassId
    {
        set
        {
            passId = value;
            this.text.text = passId.ToString();
        }
        get
        {
            return passId;
        }
    }

    public void cellTouchEvent()
    {
        Game.Instance.PlayPass(passId);
    }
}
