/*
 * Fades a black UITexture from alpha 1 to 0 over time seconds with a HOTween tween, then destroys
 * the object if destroyOnFade is set.
 */
using UnityEngine;
using Holoville.HOTween;

public class FadeOutGUI : MonoBehaviour {
	public float time;
	[HideInInspector]
	public float alpha = 1;
	public UITexture texture;
	public bool fadeOnStart = true;
	public bool destroyOnFade = true;
	Color color = Color.black;
	
	// Use this for initialization
	void Start () {
		alpha = 1;
		if(fadeOnStart)
		HOTween.To(this, time, new TweenParms().Prop("alpha", 0) .Ease(EaseType.EaseInSine).OnComplete(completeTween));
	}
	
	// Update is called once per frame
	void Update () {
		// The tween only writes the alpha field by name, so Update copies it into the texture
		// colour each frame.
		color.a = alpha;
		texture.color = color;
	}
	
	void completeTween () {
		if(destroyOnFade)
		Destroy(gameObject);
	}
}
