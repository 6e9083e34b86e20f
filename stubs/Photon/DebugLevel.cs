// Stand-in for the Photon client library (ExitGames.Client.Photon): DebugLevel.

namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL,
    }
}
