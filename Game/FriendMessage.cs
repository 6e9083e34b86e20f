/*
 * Holds one friend's accumulated chat text and whether it was read.
 */
using System.Text;
using UnityEngine;
public class FriendMessage
{
    public StringBuilder friendMessage;
    public bool isRead;
}
