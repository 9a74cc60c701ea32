/*
 * Opens a TCP connection to the configured game server and starts a background thread that reads
 * length-prefixed frames from that connection's stream into a concurrent queue, which Update
 * drains into SocketComponentLogicEvents.Dispatch. Each receive thread keeps the stream it was
 * started with and, when it ends, marks that stream in m_closedStream, which IsConnected compares
 * with the current stream. Send writes on the caller's thread and drops the link on an IO failure.
 * DisConnected closes the client and throws away queued frames not yet dispatched.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using NetSockets;

namespace NetBox
{
    /// <summary>
    /// The TCP link to the game server. A thread of its own receives; whole frames wait in a
    /// queue until Update hands them to the dispatcher on the main thread, once a frame.
    /// </summary>
    public class ClientNetWork
    {
        private static ClientNetWork m_instance;
        private TcpClient m_client;
        private NetworkStream m_stream;
        /// <summary>
        /// Written by a receive thread as it ends, read on other threads. A thread from an older
        /// link ending late stores its old stream, which differs from the current m_stream, so the
        /// new link still counts as connected.
        /// </summary>
        private volatile NetworkStream m_closedStream;
        private ConcurrentQueue<byte[]> m_received = new ConcurrentQueue<byte[]>();

        public static ClientNetWork Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ClientNetWork();
                }
                return m_instance;
            }
        }

        public bool IsConnected
        {
            // The socket may still report Connected after the peer has closed; the stream check
            // also makes the link count as down once its receive loop has stopped.
            get { return m_client != null && m_client.Connected && m_closedStream != m_stream; }
        }

        public void Connect2Server()
        {
            // Closing any earlier client first makes its receive thread's Read fail or return 0.
            // Because that stream is no longer m_stream, the old thread ends without a warning.
            DisConnected(NetStoppedReason.ComponentStopped);
            TcpClient client = new TcpClient();
            m_client = client;
            try
            {
                client.Connect(FishGameApp.GameServerHost, FishGameApp.GameServerPort);
            }
            catch (SocketException e)
            {
                SDebug.LogError("Connect to " + FishGameApp.GameServerHost + ":" + FishGameApp.GameServerPort + " failed: " + e.Message);
                m_client = null;
                return;
            }
            m_stream = client.GetStream();
            // The delegate captures this local rather than the field, so the thread keeps reading
            // its own stream after m_stream is replaced or cleared.
            NetworkStream stream = m_stream;
            Thread thread = new Thread(delegate () { Receive(stream); });
            thread.IsBackground = true;
            thread.Start();
        }

        private void Receive(NetworkStream stream)
        {
            byte[] head = new byte[2];
            try
            {
                while (Read(stream, head, 0, 2))
                {
                    // The length counts the two header bytes. For example, a head value of 10
                    // gives a 10-byte frame: the header is copied to bytes 0 and 1, and the
                    // remaining 8 bytes are read at offset 2.
                    byte[] frame = new byte[BitConverter.ToUInt16(head, 0)];
                    Array.Copy(head, frame, 2);
                    if (frame.Length < BaseProtocol.HEAD_SIZE || !Read(stream, frame, 2, frame.Length - 2))
                    {
                        break;
                    }
                    m_received.Enqueue(frame);
                }
            }
            catch (Exception e)
            {
                // Only a failure on the current link is logged. Exceptions caused by DisConnected
                // closing or replacing the stream are expected and stay silent.
                if (stream == m_stream)
                {
                    SDebug.LogWarning("Receive stopped: " + e.Message);
                }
            }
            // The link is closed: the next request connects again.
            m_closedStream = stream;
        }

        /// <summary>
        /// NetworkStream.Read may return fewer bytes than asked, so this loops until count bytes
        /// arrive. It returns false as soon as the peer closes (Read returns 0).
        /// </summary>
        private static bool Read(NetworkStream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }

        public void Send(byte[] bytes)
        {
            if (!IsConnected)
            {
                SDebug.LogWarning("Not connected: a packet was not sent");
                return;
            }
            try
            {
                m_stream.Write(bytes, 0, bytes.Length);
            }
            catch (System.IO.IOException e)
            {
                SDebug.LogWarning("Send failed: " + e.Message);
                DisConnected(NetStoppedReason.UnKnown);
            }
        }

        public void DisConnected(NetStoppedReason reason)
        {
            if (m_client == null)
            {
                return;
            }
            SDebug.Log("Disconnected: " + reason);
            TcpClient client = m_client;
            m_client = null;
            m_stream = null;
            client.Close();
            // Frames still queued from the dropped link are discarded, so the next Update does not
            // dispatch them.
            m_received.Clear();
        }

        /// <summary>
        /// Runs on the main thread each frame: dispatches the frames received since the last one.
        /// </summary>
        public void Update()
        {
            byte[] frame;
            // Keeps dequeuing until the queue is empty, so frames that arrive during the loop are
            // dispatched in this same call.
            while (m_received.TryDequeue(out frame))
            {
                SocketComponentLogicEvents.Dispatch(frame);
            }
        }

        public static void Client_OnConnectedResult(SC_Protocol.ConnectedServerResult param)
        {
            SDebug.Log("Connected to the game server, result " + param.m_result);
        }
    }
}
