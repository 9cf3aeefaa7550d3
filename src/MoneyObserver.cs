/*
 * Keeps a label showing the player's gold. The label is set once in Start and again on every
 * MoneyChanged event. On destroy the handler is removed, unless DataModel is not initialized or
 * holds no player info.
 */
using UnityEngine;

public class MoneyObserver : MonoBehaviour
{
    public UILabel goldLabel;

	private void Start()
	{
		var playerInfo = DataModel.PlayerInfo;
        playerInfo.MoneyChanged += PlayerInfoOnMoneyChanged;
		goldLabel.text = playerInfo.Gold.ToString();
	}

    private void PlayerInfoOnMoneyChanged(PlayerInfo playerInfo)
    {
        goldLabel.text = playerInfo.Gold.ToString();
    }

	private void OnDestroy()
	{
        // Skips the DataModel lookup once the data model is not initialized, for example while
        // objects are being torn down.
        if (!DataModel.IsInitialized)
        {
            return;
        }
		var playerInfo = DataModel.PlayerInfo;
		if (playerInfo != null)
		{
            playerInfo.MoneyChanged -= PlayerInfoOnMoneyChanged;
		}
	}
}
