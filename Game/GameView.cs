/// <summary>
/// Avatars are named by their user id, so the local player's avatar carries the own id.
/// </summary>
public static class GameView
{
    public static bool IsMine(string name)
    {
        return name == SingletonMonobehaviourPeer<PhotonEnginePeer>.GetInstance().userID.ToString();
    }
}
