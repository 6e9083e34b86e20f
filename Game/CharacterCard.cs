/*
 * Asset-menu card for a character, holding a price, name, sprite, description and an integer
 * isHold value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "New CharacterCard")]
public class CharacterCard : ScriptableObject
{
    public int price;

    public string cardName;

    public Sprite cardSprite;

    public int isHold = 0;

    [TextArea(1, 8)]
    public string cardDescription;
}
