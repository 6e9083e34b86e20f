public class ReactionData
{
    public int id;
    public string name;
    public string icon;
    public int price;
    public float waitTime;
}
