// Stands in for the tamper-proof device clock plugin.
using System;

/// <summary>The device clock (no tamper check here).</summary>
public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now() => DateTime.Now;
}
