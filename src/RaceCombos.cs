/*
 * Holds the four multipliers that boosters apply to a race's starting fuel, starting health,
 * points and gold. Each starts at 1 and is scaled by Multiply, so applying a Fuel booster with the
 * default factor takes fuelBonus from 1 to 2. The fields are saved to and loaded from a
 * dictionary, and Clone copies them into an independent object.
 */
#region

using System.Collections.Generic;

#endregion

[System.Serializable]
public class RaceCombos : ISerializable {
    public float pointsBonus = 1;
    public float goldBonus = 1;
    public float healthBonus = 1;
    public float fuelBonus = 1;

    /// <summary>
    /// Multiplication stacks, so two Fuel boosters at the default factor give a fuel bonus of 4,
    /// and a type not listed leaves every bonus unchanged.
    /// </summary>
    public void Multiply(BoosterType type, float bonus = 2) {
        switch (type) {
            case BoosterType.Fuel:
                fuelBonus *= bonus;
                break;
            case BoosterType.Health:
                healthBonus *= bonus;
                break;
            case BoosterType.Money:
                goldBonus *= bonus;
                break;
            case BoosterType.Scores:
                pointsBonus *= bonus;
                break;
        }
    }

    public Dictionary<string, object> Save() {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data) {
        this.LoadFromDictionary(data);
    }

    public RaceCombos Clone() {
        return new RaceCombos {
                fuelBonus = this.fuelBonus,
                goldBonus = this.goldBonus,
                healthBonus = this.healthBonus,
                pointsBonus = this.pointsBonus
            };
    }
}
