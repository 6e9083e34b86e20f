/*
 * Asset-menu card for an avatar, holding an ID, name, sprite, a noSprite sprite, hold and
 * game-manager flags, and text.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "New AvatarCard")]
public class AvatarCard : ScriptableObject
{
    public int avatarCardID;

    public Sprite avatarCardSprite;

    public Sprite noSprite;

    public bool isHold = false;

    public string avatarName;

    public bool isGameManager=false;   

    [TextArea(1, 8)]
    public string avatarText;
}
