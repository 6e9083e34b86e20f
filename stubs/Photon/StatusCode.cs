// Stand-in for the Photon client library (ExitGames.Client.Photon): StatusCode.

namespace ExitGames.Client.Photon
{
    public enum StatusCode
    {
        Connect,
        Disconnect,
        TimeoutDisconnect,
    }
}
