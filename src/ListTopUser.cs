using System;

// One row of the server's "top" answer: the stats that "putdatauser" stored, as strings (the ones the rank panel shows).
[Serializable]
public class ListTopUser
{
    public string facebook_id;
    public string user_name;
    public string level;
}
