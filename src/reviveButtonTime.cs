/*
 * A countdown revive button: while enabled and not paused, it drains a slider from 1 to 0 over
 * `time` real seconds, then asks ReviveManager to hide and show the finish window. A tap or
 * OnClick revives the car for the set reason, either directly through GamePlayManager or, for
 * VideoAd, once a video finishes or a full-screen ad closes. The static tapped flag pauses the
 * countdown of every instance while a video plays.
 */
using UnityEngine;

public class reviveButtonTime : MonoBehaviour
{
    private float _previousRealtimeSinceStartup;

    public ReviveReason reason;
    public UISlider slider;
    bool started;
    public TBFingerDown tbTap;
    public float time = 30f;

    private void Start()
    {
        gameObject.SetActive(false); 
    }

    private void OnEnable()
    {
        started = true;
        
        // Resetting the reference time stops the first Update from counting the time spent
        // disabled.
        _previousRealtimeSinceStartup = Time.realtimeSinceStartup;
        slider.value = 1.0f;

        if (tbTap != null)
            tbTap.OnFingerDown += OnTap;

        // With no current race the button turns itself straight off again.
        var race = DataModel.RaceManager.CurrentRace;
        if (race == null)
            gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        started = false;

        if (tbTap != null)
            tbTap.OnFingerDown -= OnTap;
    }

    public static bool tapped = false;

    private void OnTap(TBFingerDown sender)
    {
        if (reason == ReviveReason.VideoAd)
        {
            if (Application.isEditor)
            {
                ReviveForReason();
                return;
            }

            if (!VideoManager.CanShowVideo())
            {
                // With no video ready, a full-screen ad is shown and the revive waits for it to
                // close, while the countdown keeps running.
                var fsAds = ShowFullScreenAds.LoadFullScreen();

                fsAds.AdClosed += wrapper =>
                {
                    ReviveForReason();
                };

                return;
            }
            started = false;
            tapped = true;
            VideoManager.ShowVideo(result =>
            {
                if (result == UnityEngine.Advertisements.ShowResult.Finished)
                    ReviveForReason();
                else if (result == UnityEngine.Advertisements.ShowResult.Failed || result == UnityEngine.Advertisements.ShowResult.Skipped)
                {
                    // The time the video played is not drained, by any instance it paused.
                    foreach (reviveButtonTime paused in FindObjectsOfType(typeof(reviveButtonTime)))
                        paused._previousRealtimeSinceStartup = Time.realtimeSinceStartup;
                    started = true;
                    tapped = false;
                }
            });
        }
        else
        {
            // Non-video reasons revive at once; only a NoGold status opens the not-enough-money
            // window.
            var status = GamePlayManager.instance.ReviveCar(reason);

            if (status == ReviveStatus.NoGold)
                ObreDor.Windows.Show(ObreDor.Windows.WindowType.NotEnoughMoney);
        }
    }

    private void ReviveForReason()
    {
        GamePlayManager.instance.ReviveCar(reason);
        tapped = false;
    }

    public void OnClick()
    {
        // OnTap never reads its sender, so null is passed.
        OnTap(null);
    }


    private void Update()
    {
        if (!started || tapped)
            return;

        var newTime = Time.realtimeSinceStartup;
        // Real time ignores Time.timeScale; with time 30, a 0.5 s gap lowers the slider by 1/60.
        float deltaTime = newTime - _previousRealtimeSinceStartup;

        slider.value -= (1.0f / time) * deltaTime;
        _previousRealtimeSinceStartup = newTime;

        if (slider.value <= 0)
            ReviveManager.Instance.HideAndShowFinishWindow();
    }

}
