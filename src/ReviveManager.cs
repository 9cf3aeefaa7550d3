using UnityEngine;

/// <summary>
/// When the race is killed: offers the revive buttons while revives remain, else shows the finish
/// window.
/// </summary>
public class ReviveManager : MonoBehaviour
{
    public static ReviveManager Instance { get; private set; }

    public reviveButtonTime[] reviveButtons;
    public GameObject finishWindow;

    private void Awake()
    {
        Instance = this;
    }

    public void OfferRevive()
    {
        if (DataModel.RaceManager.CurrentRace.CanRevive(ReviveReason.VideoAd) == ReviveStatus.AllUsed)
        {
            HideAndShowFinishWindow();
            return;
        }
        foreach (var button in reviveButtons)
        {
            button.gameObject.SetActive(true);
        }
    }

    public void HideRevive()
    {
        foreach (var button in reviveButtons)
        {
            button.gameObject.SetActive(false);
        }
    }

    public void HideAndShowFinishWindow()
    {
        HideRevive();
        finishWindow.SetActive(true);
    }
}
