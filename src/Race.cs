/*
 * Holds the live state of one run: distance, time on speed and on lane, near-miss coins, fuel,
 * health and revives. Each accumulator adds weighted points through AddPoints and raises a change
 * event. Writes are ignored unless the status is Playing or Killed. The payouts are derived from
 * the raw totals and the bonuses in the shared static raceCombos, which must be set before any
 * Race is constructed.
 */
#region

using CodeStage.AntiCheat.ObscuredTypes;
using Constants;
using System;
using UnityEngine;

#endregion

public class Race {
    ObscuredFloat distance;
    ObscuredInt coins;
    ObscuredFloat points;
    ObscuredFloat fuel;
    ObscuredFloat health;
    float timeOnLane;
    ObscuredInt reviveCount;
    RaceState status;
    ObscuredFloat timeOnSpeed;

    public event Action<Race, int> DistanceChangedEvent;
    public event Action<Race> FuelChangedEvent;
    public event Action<Race> HealthChangedEvent;
    public event Action<Race, int> NearMissMoneyChangedEvent;
    public event Action<Race, int> PointsChangedEvent;
    public event Action<Race> RaceStatusChanged;
    public readonly CarBuyableItem car;
    /// <summary>
    /// Shared by all races. The constructor reads its fuel and health bonuses, and PointsWithBonus
    /// and Gold read its points and gold bonuses.
    /// </summary>
    public static RaceCombos raceCombos;
    public ObscuredInt nearMissCombos = 0;

    public Race(CarBuyableItem car) {
        this.car = car;
        // Starting values scale with the booster bonuses, so a car with 100 fuel and fuelBonus 2
        // starts at 200.
        StartingFuel = car.Fuel * raceCombos.fuelBonus;
        Fuel = StartingFuel;
        StartingHealth = car.Health * raceCombos.healthBonus;
        Health = StartingHealth;
        reviveCount = 3;
        status = RaceState.Playing;
    }

    public void RegisterNearMiss(int comboLevel) {
        if (Status != RaceState.Playing) {
            return;
        }
        nearMissCombos++;
        ObscuredInt money = Default.NEAR_MISS_MONEY;
        // A single near miss pays only the base amount, while comboLevel 3 pays NEAR_MISS_MONEY
        // plus 3 times COMBO_MULTIPLIER_MONEY.
        if (comboLevel > 1) {
            money += comboLevel * Default.COMBO_MULTIPLIER_MONEY;
        }
        // Going through the property setter also adds the score and raises the coins event.
        NearMissMoney = (ObscuredInt)((int)NearMissMoney + (int)money);
    }

    public string Id {
        get {
            return Application.loadedLevelName;
        }
    }

    public RaceState Status {
        get {
            return status;
        }
        // Every assignment raises RaceStatusChanged, even when the new value equals the old one.
        set {
            status = value;
            OnRaceStatusChanged(this);
        }
    }

    public ObscuredInt TimeOnSpeedMoney {
        get {
            return (int)(TimeOnSpeed * Default.TIME_OVER_N_MULTIPLIER_MONEY);
        }
    }

    public float TimeOnSpeed {
        get {
            return timeOnSpeed;
        }
    }

    public void AddTimeOnSpeed(float delta) {
        // A zero delta, or a status other than Playing or Killed, leaves the totals and points
        // untouched.
        if (!CanBeChanged(delta)) {
            return;
        }
        timeOnSpeed += delta;
        AddPoints(delta * Default.TIME_OVER_N_SCORE_MULTIPLIER);
    }

    public ObscuredInt DistanceMoney {
        get {
            return (int)(Distance * Default.DISTANCE_MULTIPLIER_MONEY);
        }
    }

    public ObscuredFloat Distance {
        get {
            return distance;
        }
    }

    public void AddDistance(float delta) {
        if (!CanBeChanged(delta)) {
            return;
        }
        int d1 = (int)distance;
        distance += delta;
        // The event reports whole units crossed rather than the raw delta, so going from 9.8 to
        // 10.3 reports 1, while 10.3 to 10.6 reports 0.
        int d2 = ((int)distance) - d1;
        AddPoints(delta * Default.DISTANCE_SCORE_MULTIPLIER);
        OnDistanceChangedEvent(this, d2);
    }

    public float TimeOnLane {
        get {
            return timeOnLane;
        }
    }

    public void AddTimeOnLane(float delta) {
        if (!CanBeChanged(delta)) {
            return;
        }
        timeOnLane += delta;
        AddPoints(delta * Default.TIME_ON_LANE_SCORE_MULTIPLIER);
    }

    public ObscuredInt TimeOnLaneMoney {
        get {
            return (int)(TimeOnLane * Default.TIME_ON_LANE_MULTIPLIER_MONEY);
        }
    }

    public float Fuel {
        get {
            return fuel;
        }
        set {
            if (!CanBeChanged(fuel, value)) {
                return;
            }
            // Clamped so the value stays between 0 and the starting value, which also caps refills
            // and repairs at the start level.
            fuel = Mathf.Clamp(value, 0, StartingFuel);
            OnFuelChangedEvent(this);
        }
    }

    public float Health {
        get {
            return health;
        }
        set {
            if (!CanBeChanged(health, value)) {
                return;
            }
            health = Mathf.Clamp(value, 0, StartingHealth);
            OnHealthChangedEvent(this);
        }
    }

    public ObscuredInt NearMissMoney {
        get {
            return coins;
        }
        set {
            if (!CanBeChanged(coins, value)) {
                return;
            }
            // The delta is taken before coins is overwritten, so both the score and the event get
            // the increase rather than the new total.
            int delta = (int)value - (int)coins;
            coins = value;
            AddPoints(delta * Default.NEAR_MISS_SCORE_MULTIPLIER);
            OnCoinsChangedEvent(this, delta);
        }
    }

    public ObscuredFloat Points {
        get {
            return points;
        }
    }

    void AddPoints(float delta) {
        points += delta;
        // The event argument is truncated, so deltas below 1 still add to points but report 0 to
        // listeners.
        OnPointsChangedEvent(this, (int)delta);
    }

    public ObscuredFloat PointsWithBonus {
        get {
            // The raw points are multiplied by both the car's bonus and the booster points bonus.
            return (float)Points * car.CarBonus * raceCombos.pointsBonus;
        }
    }

    public ObscuredInt Gold {
        get {
            // The four money components are summed as integers before the gold bonus is applied,
            // and the product is then truncated.
            return (int)(((int)DistanceMoney + (int)TimeOnSpeedMoney + (int)NearMissMoney + (int)TimeOnLaneMoney) * raceCombos.goldBonus);
        }
    }

    public void Kill() {
        // Killed is still an editable status, so the zeroing of fuel and health that follows goes
        // through and fires its events.
        Status = RaceState.Killed;
        Fuel = 0;
        Health = 0;
    }

    public void Abort() {
        Status = RaceState.Aborted;
        Fuel = 0;
        Health = 0;
    }

    public void Finish() {
        Status = RaceState.Finished;
        Fuel = 0;
        Health = 0;
    }

    public void Pause(bool pause) {
        Status = pause ? RaceState.Paused : RaceState.Playing;
    }

    public ObscuredInt ReviveCost {
        get {
            // reviveCount starts at 3, so the first revive costs 500, the second 1000 and the
            // third 1500.
            return 500 * (4 - reviveCount);
        }
    }

    public ReviveStatus CanRevive(ReviveReason reason) {
        if (reviveCount == 0) {
            return ReviveStatus.AllUsed;
        }
        // Only gold revives check the balance, and other reasons succeed while any revives remain.
        if (reason == ReviveReason.Gold && ReviveCost > DataModel.PlayerInfo.Gold) {
            return ReviveStatus.NoGold;
        }
        return ReviveStatus.Success;
    }

    public ReviveStatus Revive(ReviveReason reason) {
        var test = CanRevive(reason);
        if (test != ReviveStatus.Success) {
            return test;
        }
        if (reason == ReviveReason.Gold) {
            var info = DataModel.PlayerInfo;
            // The gold is deducted before the count drops, so the cost charged is the one that
            // CanRevive checked.
            info.Gold = (ObscuredInt)((int)info.Gold - (int)ReviveCost);
        }
        reviveCount--;
        Fuel = StartingFuel;
        Health = StartingHealth;
        // Fuel and health are refilled before the status returns to Playing, and each step raises
        // its own event.
        Status = RaceState.Playing;
        return ReviveStatus.Success;
    }

    public float StartingFuel {
        get;
        private set;
    }

    public float StartingHealth {
        get;
        private set;
    }

    bool CanBeChanged(object oldObj, object newObj) {
        return (Status == RaceState.Playing || Status == RaceState.Killed) && oldObj != newObj;
    }

    bool CanBeChanged(float value) {
        return (Status == RaceState.Playing || Status == RaceState.Killed) && value != 0;
    }

    protected virtual void OnRaceStatusChanged(Race obj) {
        var handler = RaceStatusChanged;
        if (handler != null) {
            handler(obj);
        }
    }

    protected virtual void OnDistanceChangedEvent(Race obj, int delta) {
        var handler = DistanceChangedEvent;
        if (handler != null) {
            handler(obj, delta);
        }
    }

    protected virtual void OnPointsChangedEvent(Race arg1, int arg2) {
        var handler = PointsChangedEvent;
        if (handler != null) {
            handler(arg1, arg2);
        }
    }

    protected virtual void OnCoinsChangedEvent(Race arg1, int arg2) {
        var handler = NearMissMoneyChangedEvent;
        if (handler != null) {
            handler(arg1, arg2);
        }
    }

    protected virtual void OnFuelChangedEvent(Race obj) {
        var handler = FuelChangedEvent;
        if (handler != null) {
            handler(obj);
        }
    }

    protected virtual void OnHealthChangedEvent(Race obj) {
        var handler = HealthChangedEvent;
        if (handler != null) {
            handler(obj);
        }
    }

    public bool IsFinished {
        get {
            return Status == RaceState.Aborted || Status == RaceState.Finished;
        }
    }

    public void RefillFuel() {
        Fuel = StartingFuel;
    }

    public void RepairCar() {
        Health = StartingHealth;
    }
}
