/// <summary>
/// Plain record linking a user to a friend, with state.
/// </summary>
public class Friend
{
    public int id;
    public int userID;
    public string username;
    public int friendID;
    public string friendname;
    public int friendState;
    public string playername;
}
