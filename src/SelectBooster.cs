/*
 * Toggles a booster's selection on click, dims its sprite to 0.3 alpha when unselected, and raises
 * OnClicked after the state flips.
 */
using UnityEngine;

public class SelectBooster : MonoBehaviour
{
	public UISprite me;
	public UILabel price;

	
	public bool isSelected;

	public BoosterType type;

	public event System.Action<SelectBooster> OnClicked;
	
	void Start(){
		SetState();
	}
	
	void OnClick()
	{

		State = !State;
		
		if (OnClicked != null)
		{
			OnClicked(this);
		}
	}

	public bool State
	{
		get{
			return isSelected;
		}
		set{
			isSelected = value;
			SetState();
		}
	}

	void SetState(){
		me.alpha = isSelected?1:0.3f;
	}
	
	public void SetPrice(int cost){
		// The digit groups are separated by spaces; Trim removes spaces left where a group has no
		// digits.
		price.text = cost.ToString("### ### ###").Trim();
	}
}
