// Stand-in for the Photon client library (ExitGames.Client.Photon). No game server is had, and none
// is rebuilt: PhotonPeer keeps every operation sent, in order, and Service() hands the listener, in
// order, the responses, events and status changes that the server's side put in through the
// stand-in-only members SentOperations, ServerResponds, ServerRaises.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly object sync = new object();
        private readonly IPhotonPeerListener listener;
        private readonly List<OperationRequest> sent = new List<OperationRequest>();
        private readonly Queue<object> incoming = new Queue<object>();

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        public int LastSendAckTime { get; private set; }
        public int LastSendOutgoingTime { get; private set; }
        public string NetworkSimulationSettings { get; private set; }
        public int RoundTripTime { get; private set; }
        public int RoundTripTimeVariance { get; private set; }
        public int TimePingInterval { get; private set; }
        public int TimestampOfLastSocketReceive { get; private set; }
        public long TrafficStatsElapsedMs { get; private set; }

        /// <summary>Stand-in only: the address and application name of the last Connect.</summary>
        public string ServerAddress { get; private set; }

        public bool Connect(string serverAddress, string applicationName)
        {
            ServerAddress = serverAddress;
            Enqueue(StatusCode.Connect);
            return true;
        }

        public void Disconnect()
        {
            Enqueue(StatusCode.Disconnect);
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            lock (sync)
            {
                sent.Add(new OperationRequest { OperationCode = customOpCode, Parameters = new Dictionary<byte, object>(customOpParameters) });
            }
            return true;
        }

        /// <summary>
        /// Keeps the connection alive without dispatching anything. With no connection here there
        /// is nothing to acknowledge.
        /// </summary>
        public bool SendAcksOnly()
        {
            return false;
        }

        public void Service()
        {
            while (true)
            {
                object next;
                lock (sync)
                {
                    if (incoming.Count == 0) return;
                    next = incoming.Dequeue();
                }
                if (next is OperationResponse response) listener.OnOperationResponse(response);
                else if (next is EventData eventData) listener.OnEvent(eventData);
                else listener.OnStatusChanged((StatusCode)next);
            }
        }

        /// <summary>Stand-in only: every operation sent so far, in order.</summary>
        public List<OperationRequest> SentOperations
        {
            get
            {
                lock (sync) return new List<OperationRequest>(sent);
            }
        }

        /// <summary>Stand-in only: the server's answer, handed on by the next Service().</summary>
        public void ServerResponds(OperationResponse response)
        {
            Enqueue(response);
        }

        /// <summary>Stand-in only: an event from the server, handed on by the next Service().</summary>
        public void ServerRaises(EventData eventData)
        {
            Enqueue(eventData);
        }

        private void Enqueue(object item)
        {
            lock (sync) incoming.Enqueue(item);
        }
    }
}
