/*
 * Plain data record of an avatar: id, name, icon, price, flag.
 */
using UnityEngine;

public class AvatarData
{
    public int id;
    public string name;
    public string icon;
    public int price;
    public bool isGameManager;
}
