/*
 * Shows the stored player name when OnUserLoaded is received and saves the label's text as the
 * name on OnClick.
 */
using UnityEngine.SocialPlatforms;

using UnityEngine;

public class SocialUpdateName : MonoBehaviour
{
	public UILabel label;

	void OnUserLoaded()
	{
		label.text = DataModel.PlayerInfo.PlayerName;
	}
	
	void OnClick()
	{
			DataModel.PlayerInfo.PlayerName = label.text;
	}
}
