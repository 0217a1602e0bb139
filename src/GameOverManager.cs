using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Opens the shop tip only while tutorialTipShop is still 0, so the tip is not shown again once
    /// that flag has changed.
    /// </summary>
    public void ActiveTutorialTipShop()
    {
        if (GameManager.Instance.tutorialTipShop == 0)
        {
            GameManager.Instance.ActiveTutorialTipShop();
        }
    }
}
