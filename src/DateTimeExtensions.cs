using System;

public static class DateTimeExtensions {
    /// <summary>
    /// Time left from now until target in its two largest units, for example "2d 5h", "3h 12m" or
    /// "4m 30s". A past target gives "0m 0s".
    /// </summary>
    public static string RemainingToCompactString(this DateTime target) {
        TimeSpan left = target - DateTime.Now;
        if (left < TimeSpan.Zero) {
            left = TimeSpan.Zero;
        }
        if (left.Days > 0) {
            return left.Days + "d " + left.Hours + "h";
        }
        if (left.Hours > 0) {
            return left.Hours + "h " + left.Minutes + "m";
        }
        return left.Minutes + "m " + left.Seconds + "s";
    }
}
