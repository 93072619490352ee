using UnityEngine;

public class MainUI : MonoBehaviour,IUIManager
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
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Begin()
    {
        // Always starts in mode 001 and repositions the pass list.
        Game.Instance.BeginGame();
    }
}
