using System.Globalization;

public static class PlusPercentExtension
{
    /// <summary>
    /// A multiplier as a percentage: 1.2 gives "+20%", 0.9 gives "-10%", 1 gives "0%".
    /// </summary>
    public static string PlusPercent(this float multiplier)
    {
        var percent = (int)System.Math.Round((multiplier - 1) * 100);
        return percent.ToString("+0;-0;0", CultureInfo.InvariantCulture) + "%";
    }
}
