using System;

/// <summary>
/// One tutorial quest (GameManager.basetutorial[indexQuest]): the text shown and the value its
/// progress must reach, and the coins its claim pays.
/// </summary>
[Serializable]
public class baseTutorial
{
    public string nameQuest = "";
    public double value;
    public double reward;
}
