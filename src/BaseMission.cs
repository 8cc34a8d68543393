using System;

/// <summary>
/// A mission kind: id is the event CheckMission reports, Count the progress needed, exp and gem
/// the reward.
/// </summary>
[Serializable]
public class BaseMission
{
    public int id;
    public string nameMission = "";
    public double Count = 1;
    public int exp;
    public int gem;
}
