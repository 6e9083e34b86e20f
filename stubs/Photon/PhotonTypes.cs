// Stand-in for the Photon client library (ExitGames.Client.Photon): the listener interface, the
// messages and the enums the project uses.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public enum StatusCode
    {
        Connect,
        Disconnect,
        TimeoutDisconnect,
    }

    public enum DebugLevel : byte
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL,
    }

    public enum ConnectionProtocol : byte
    {
        Udp,
        Tcp,
    }
}
