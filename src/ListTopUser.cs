using System;

// One row of the server's "top" answer: the stats that "putdatauser" stored, as strings.
[Serializable]
public class ListTopUser
{
    public string facebook_id;
    public string user_name;
    public string level;
    public string star;
    public string tree;
    public string resettime;
    public string seed;
    public string country;
}
