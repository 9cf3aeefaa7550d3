using UnityEngine;

/// <summary>
/// Counts near misses into a combo level: a traffic car that comes within NEARMISS_DISTANCE of
/// the player's side and is then passed raises the combo and pays into the race. A crash breaks
/// the combo.
/// </summary>
public class ComboManager : MonoBehaviour
{
    private static ComboManager instance;

    /// <summary>
    /// Half a car's length and width; a gap is measured from these.
    /// </summary>
    public float halfLength = 2.5f;
    public float halfWidth = 1.1f;

    public int comboLevel;

    public static ComboManager getInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        var generator = TrafficGenerator.instance;
        var player = PlayerControl.instance;
        if (generator == null || player == null || generator.carList == null || GamePlayManager.instance.IsGameOver())
        {
            return;
        }
        foreach (var mob in generator.carList)
        {
            if (mob == null || mob.nearMissed || !mob.isAlive)
            {
                continue;
            }
            var local = player.transform.InverseTransformPoint(mob.transform.position);
            var close = Mathf.Abs(local.x) - 2 * halfWidth < Constants.Default.NEARMISS_DISTANCE;
            if (Mathf.Abs(local.z) < 2 * halfLength && close)
            {
                mob.nearMissCondidate = true;
            }
            else if (mob.nearMissCondidate && local.z <= -2 * halfLength)
            {
                mob.nearMissed = true;
                comboLevel++;
                GameAnalyticsEvents.ReportNearMiss();
                GameAnalyticsEvents.ReportCombo(comboLevel);
                DataModel.RaceManager.CurrentRace.RegisterNearMiss(comboLevel);
            }
        }
    }

    /// <summary>
    /// Ends the combo; the cars beside the player then no longer count.
    /// </summary>
    public void breakNearMissCombo()
    {
        comboLevel = 0;
        var generator = TrafficGenerator.instance;
        if (generator == null || generator.carList == null)
        {
            return;
        }
        foreach (var mob in generator.carList)
        {
            if (mob.nearMissCondidate)
            {
                mob.nearMissed = true;
            }
        }
    }
}
