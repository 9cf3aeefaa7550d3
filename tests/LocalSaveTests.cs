/*
 * Changes saved data after one boot, boots the same game again, and checks that the second boot
 * reads the changes back.
 */
using Xunit;

public class LocalSaveTests
{
    [Fact]
    public void GoldAndOwnedCarsSurviveARestart()
    {
        var game = new TestGame().Boot();
        DataModel.PlayerInfo.Gold = 320;
        // The current car is cloned and given a new id, so a second owned car can be added without
        // a catalogue entry.
        var car = (CarBuyableItem)DataModel.Inventory.CurrentCar.Clone();
        car.id = "CarSecond";
        DataModel.Inventory.AddCar(car);

        game.Boot();

        Assert.Equal("320", TestGame.Label("UI/Gold/Label"));
        Assert.True(DataModel.Inventory.IsCarInInventory("CarSecond"));
        Assert.Equal("CarCorvette", DataModel.Inventory.CurrentCar.id);
    }

    [Fact]
    public void ABestResultSurvivesARestart()
    {
        var game = new TestGame().Boot();
        DataModel.RaceManager.bestStats[0].distance = 12.5f;
        // The best distance is written straight into the field, and MarkAsChanged is the call the
        // test depends on to get it stored before the next boot.
        DataModel.RaceManager.MarkAsChanged();

        game.Boot();

        Assert.Equal(12.5f, (float)DataModel.RaceManager.bestStats[0].distance);
    }
}
