/*
 * Exposes a label and an animation so other code can reach both through one component.
 */
using UnityEngine;

public class LabelProvider : MonoBehaviour {
	public UILabel label;
	public Animation anim;
}
