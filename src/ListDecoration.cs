using System;

/// <summary>
/// Saved state of one decoration. unlockDecoration: 0 not owned, 1 owned, 2 owned and shown,
/// 3 Gold Member only, 4 VIP only.
/// </summary>
[Serializable]
public class ListDecoration
{
    public string id = "";
    public string nameDecoration = "";
    public int unlockDecoration;
}
