using System;

/// <summary>
/// One daily mission slot: baseMission indexes GameManager.baseMission (100 = claimed, waiting
/// for timeReset; above 100 = locked slot), currentValue is the progress.
/// </summary>
[Serializable]
public class ListMission
{
    public int baseMission;
    public double currentValue;
    public string timeReset = "";
}
