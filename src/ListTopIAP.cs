using System;

// One row of the server's "topdolar" answer: a player and the dollars spent, as strings.
[Serializable]
public class ListTopIAP
{
    public string user_name;
    public string dollar;
}
