/*
 * Keyboard and on-screen steering. Arrow keys or TurnLeft, TurnRight and Release tween
 * newTranslation toward plus strength, minus strength or zero, and Update sends that value to
 * PlayerControl every frame. The sensitivity setting sets strength in Start. Only one tween runs
 * at a time, because each call kills the previous one.
 */
using UnityEngine;

public class KeysControll : MonoBehaviour {

    public static KeysControll instance;

    /// <summary>
    /// HOTween finds this field by its name string, so renaming it breaks every tween below.
    /// </summary>
    public float newTranslation;
    Holoville.HOTween.Tweener tweener;

    public float timeToTween = 5f;
    public float strength = 1f;

    // Use this for initialization
    void Start () {
        if (Constants.Default.controllType != Constants.ControllType.KEYS) {
            enabled = false;
		}
        var v = PlayerPrefs.GetFloat("control_sensitivity", 0.5f);
        // Saved sensitivity, with a default of 0.5, is mapped from 0–1 onto 0.2–3.8 and used as
        // the target steering value.
        v = GameSystem.mapRange(0, 1, 0.2f, 3.8f, v);

        strength = v;

        // Set after the enabled check, so pedalTouch and pedalPress can find this object even when
        // keyboard control is off.
        instance = this;
    }

    // rotate wheels right 
    public void TurnRight() {
        if (tweener != null) tweener.Kill();
        tweener = Holoville.HOTween.HOTween.To(this, timeToTween, new Holoville.HOTween.TweenParms().Prop("newTranslation", strength));
    }
    // Rotate wheel left
    public void TurnLeft() {
        if (tweener != null) tweener.Kill();
        tweener = Holoville.HOTween.HOTween.To(this, timeToTween, new Holoville.HOTween.TweenParms().Prop("newTranslation", -strength));
    }

    public void Release() {
        if (tweener != null) tweener.Kill();
        // Returning to centre takes twice as long as turning.
        tweener = Holoville.HOTween.HOTween.To(this, timeToTween*2, new Holoville.HOTween.TweenParms().Prop("newTranslation", 0));
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            TurnLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            TurnRight();
        }

        // Recentres only when the released arrow leaves no other arrow held. Releasing left while
        // right is still down keeps the current tween running.
        if(Input.GetKeyUp(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow)) {
            Release();
        }

        if (PlayerControl.instance != null)
        {
            PlayerControl.SendInputSteer(newTranslation);
        }
        if (Input.GetKey(KeyCode.Space) && PlayerControl.instance != null)
        {
            PlayerControl.SendInputBrakes(PlayerControl.instance.control.brakeMax);
        }

    }

}
