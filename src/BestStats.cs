/*
 * Keeps the best distance, points and coin totals across races. Each field is raised only when a
 * race beats it, and the saved flag is then cleared so the record is known to need persisting.
 */
#region

using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

#endregion

public class BestStats : ISerializable {
    public ObscuredFloat distance;
    public ObscuredFloat points;
    public ObscuredInt coins;
    public bool saved = false;

    public bool UpdateStats(Race race) {
        var updated = CompareMax(ref distance, race.Distance);
        // Using |= rather than || makes every field get compared and raised, even when an earlier
        // field already improved.
        updated |= CompareMax(ref points, race.PointsWithBonus);
        updated |= CompareMax(ref coins, race.NearMissMoney);
        if (updated) {
            saved = false;
        }
        return updated;
    }

    public bool CompareMax(ref ObscuredFloat oldValue, ObscuredFloat newValue) {
        // The comparison is strict, so a tie such as 120 against 120 leaves the record as it is
        // and reports no change.
        var result = oldValue < newValue;
        if (result) {
            oldValue = newValue;
        }
        return result;
    }
    public bool CompareMax(ref ObscuredInt oldValue, ObscuredInt newValue) {
        var result = oldValue < newValue;
        if (result) {
            oldValue = newValue;
        }
        return result;
    }

    public Dictionary<string, object> Save() {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data) {
        this.LoadFromDictionary(data);
    }
}
