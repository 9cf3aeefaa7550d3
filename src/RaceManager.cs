/*
 * Holds the current race and per-map best results, and settles a race when it ends. A settled race
 * reports its distance and points, updates the best stats, pushes a new highscore to the server,
 * and adds the race gold to the player. Listeners learn of each new race through RaceChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RaceManager : ISaveable, ISerializable {
  private Race current;

  public Race CurrentRace {
    get {
      return current;
    }
    private set {
      current = value;
      // Fires on every assignment, even when the same race is set again.
      if (RaceChanged != null) {
        RaceChanged(this, current);
      }
    }
  }
  public event Action<RaceManager, Race> RaceChanged;

  // list of best stats, array index = race map
  public List<BestStats> bestStats;

  public RaceManager() {
    // One BestStats entry per RaceMap name, so the list index matches the enum value.
    var raceMaps = System.Enum.GetNames(typeof(RaceMap)).Length;
    bestStats = new List<BestStats>();
    for (int i = 0; i < raceMaps; i++) {
      bestStats.Add(new BestStats());
    }
  }

  /// <summary>
  /// Starts the race.
  /// </summary>
  /// <returns>Created race</returns>
  public Race StartRace() {
    // An unfinished previous race is settled first, so its gold and stats are not lost.
    if (CurrentRace != null && CurrentRace.Status != RaceState.Finished) {
      AbortRace();
    }

    CurrentRace = new Race(DataModel.Inventory.CurrentCar);

    return CurrentRace;
  }

  public void ExitRace() {
    if (CurrentRace == null) {
      throw new Exception("Race is not created");
    }

    // Unlike AbortRace, this calls Race.Abort directly, so no stats, highscore or gold are
    // recorded here.
    CurrentRace.Abort();
  }

  /// <summary>
  /// Aborts the race. May be called multiple time on an already finished race.
  /// </summary>
  /// <returns>Aborted race</returns>
  public Race AbortRace() {
    if (CurrentRace == null) {
      throw new Exception("Race is not created");
    }

    // Makes repeat calls harmless: a finished race is returned without granting its gold a second
    // time.
    if (CurrentRace.Status == RaceState.Finished) {
      return CurrentRace;
    }

    CurrentRace.Finish();

    GameAnalyticsEvents.ReportFinalDistance((int)CurrentRace.Distance);
    GameAnalyticsEvents.ReportFinalPoints((int)CurrentRace.PointsWithBonus);

    var currentExp = (float)CurrentRace.PointsWithBonus;
    
    // BestResultForMap ignores its argument and returns bestStats[0], so every race updates the
    // same entry.
    var best = BestResultForMap(CurrentRace.Id);
    bool isSaved = best.UpdateStats(CurrentRace);

    if (isSaved) {
      // The callback runs when the server answers and stores whether the push succeeded in
      // best.saved.
      GameServerClient.PushHighscore(CurrentRace.Id, (int)currentExp, DataModel.PersonalizationManager.UserInformation, (result) => { best.saved = result; });
      MarkAsChanged();
    }
    var playerInfo = DataModel.PlayerInfo;
    playerInfo.Gold = (int)playerInfo.Gold + (int)CurrentRace.Gold;
    
    return CurrentRace;
  }
  public void PauseRace(bool pause)
  {
      // Precondition: a race has been started, since CurrentRace is used without a null check.
      CurrentRace.Pause(pause);
  }
  public Dictionary<string, object> Save() {
    return this.SimpleSerialize();
  }

  public void Load(Dictionary<string, object> data) {
    this.LoadFromDictionary(data);
  }

  public string SaveLocal() {
    return this.SaveLocal("raceManager");
  }

  public void LoadFromLocal(){
    this.LoadFromLocal("raceManager");
  }

  public void MarkAsChanged() {
    // Flags the data model as changed and writes the manager to local storage under "raceManager".
    DataModel.dataModelChanged = true;
    SaveLocal();
  }

  public BestStats BestResultForMap(string map) {
    return bestStats[0];
  }

  /// <summary>
  /// Both overloads return "City_DAY" whatever map is passed.
  /// </summary>
  public static string MapForResult(int map) {
    var raceMap = (RaceMap)map;
    return MapForResult(raceMap);
  }
  public static string MapForResult(RaceMap map) {
    return "City_DAY";
  }

}
