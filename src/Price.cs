using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Price : ISerializable {

  // может ли купить деталь за монетки
  public bool canBuyForGold;
  // цена за монетки
  public int gold;

  public Price() { }

  /**
   * Покупка для конкретной детали. 
   * 
   * ВАЖНО: После вызова этого метода деталь нужно установить на авто!
   * */
  public PurchaseResult Buy() {
    var playerInfo = DataModel.PlayerInfo;
    // Type is checked before the balance, and gold is taken only after both pass.
    if (!canBuyForGold) {
      return PurchaseResult.WrongType;
    }
    if (!playerInfo.IsEnoughGold(gold)) {
      return PurchaseResult.NotEnoughGold;
    }

    playerInfo.Gold = (int)playerInfo.Gold - gold;

    return PurchaseResult.Success;
  }
  public PurchaseResult BuyWithWindow() {
    var result = Buy();
    
    // Success shows no window.
    if (result == PurchaseResult.NotEnoughGold) {
      ObreDor.Windows.Show(ObreDor.Windows.WindowType.NotEnoughMoney);
    }
    if (result == PurchaseResult.WrongType) {
      ObreDor.Windows.Show(ObreDor.Windows.WindowType.OkWindow);
    }
    return result;
  }

  /**
   * Проверяет, может ли пользователь купить данную деталь.
   * */
  public bool CanBuy() {
    // As in Buy: the part must be sold for gold; an exact balance is enough.
    return canBuyForGold &&       /* деталь продается за голд*/
      !(DataModel.PlayerInfo.Gold < gold);/* хватает голд */
  }


  public Dictionary<string, object> Save() {
    return this.SimpleSerialize();
  }

  public void Load(Dictionary<string, object> data) {
    this.LoadFromDictionary(data);
  }
}
