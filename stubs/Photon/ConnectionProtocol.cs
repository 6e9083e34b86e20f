// Stand-in for the Photon client library (ExitGames.Client.Photon): ConnectionProtocol.

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp,
        Tcp,
    }
}
