/// <summary>
/// Plain record pairing a user's ID and name with another's.
/// </summary>
public class BlackList
{
    public int id;
    public int userID;
    public string username;
    public int otherID;
    public string othername;
    public string playername;
}
