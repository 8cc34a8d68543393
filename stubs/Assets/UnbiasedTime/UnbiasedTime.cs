// Stands in for the UnbiasedTime asset: Now() is the system clock (plus timeOffset, which the asset keeps at 0 unless the device clock was changed).
using System;

public class UnbiasedTime
{
    static UnbiasedTime instance;
    public static UnbiasedTime Instance => instance ?? (instance = new UnbiasedTime());

    /// <summary>Ticks added to the system clock.</summary>
    public long timeOffset;

    public DateTime Now() => new DateTime(DateTime.Now.Ticks + timeOffset);
}
