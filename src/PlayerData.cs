/*
 * Holds four public integer fields in a serializable class; each starts at zero.
 */
using System;

[Serializable]
public class PlayerData
{
    public int shareFB;
    public int likeFB;
    public int subYoutube;
    public int rate;

    public PlayerData()
    {
    }
}
