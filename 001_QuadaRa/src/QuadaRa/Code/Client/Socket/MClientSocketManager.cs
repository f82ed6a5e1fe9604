/*
 * Sends log records to a remote TCP server as length-prefixed binary payloads. Write only queues
 * an MLogData. A per-frame coroutine, started by the constructor along with a delayed connect
 * coroutine, takes one record when the socket is connected and no send is in flight, serializes it
 * with BinaryFormatter, and begins an asynchronous send. The _isSocketWorking flag is shared
 * between that coroutine and the send callback, so at most one send is outstanding. The
 * constructor starts the connect coroutine once; if that connect fails, records stay queued and
 * nothing is sent.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;


namespace QuadaRa
{
    public class MClientSocketManager : ScriptableObject
    {
        /// <summary>
        /// Must hold a literal address that IPAddress.Parse accepts before the connect step runs,
        /// three seconds after the instance is created; it is not resolved through DNS.
        /// </summary>
        public static string ip = string.Empty;
        public static int port = 1898;

        /// <summary>
        /// Lazily created singleton. CreateInstance runs the constructor, so in a player build the
        /// first read of this property is what starts the connect and send coroutines. The lock
        /// guards only creation.
        /// </summary>
        public static MClientSocketManager instance
        {
            get
            {
                lock (syncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = CreateInstance<MClientSocketManager>();
                    }
                }

                return _instance;
            }
        }
        static MClientSocketManager _instance;
        static object syncRoot = new object();

        Socket _socket;
        /// <summary>
        /// Target of the first read of up to 4 bytes, started right after the connection succeeds.
        /// </summary>
        byte[] _packetSizeBuffer = new byte[4];
        int _packetSize;
        byte[] _receiveDataBuffer;
        /// <summary>
        /// True from the moment BeginSend is issued until SendDataComplete runs; while it is true,
        /// sendQueue leaves the queue alone.
        /// </summary>
        bool _isSocketWorking = false;

        // 큐 데이터 모으고 있다가 업데이트에서 한번에 보내는 방식으로 -
        Queue<MLogData> _sendLogDataQueue = new Queue<MLogData>();

        /// <summary>
        /// The coroutines start only in a running player build, not in the editor. The Mono
        /// serializer environment variable is set here, before sendQueue first uses
        /// BinaryFormatter.
        /// </summary>
        public MClientSocketManager()
        {
            // when editor application is not playing, awake func is not called. copy from MLogSocketWriter
            if (Application.isEditor == false && Application.isPlaying == true)
            {
                System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

                M.Coroutiner.instance.StartCoroutine(ClientSocketManagerInit());
                M.Coroutiner.instance.StartCoroutine(sendQueue());
            }
        }

        IEnumerator ClientSocketManagerInit()
        {
            // Waits three seconds before connecting. The connect result arrives on the Connected
            // callback, not in this coroutine.
            yield return new WaitForSeconds(3f);
            // Connect                        
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint ipEP = new IPEndPoint(IPAddress.Parse(ip), port);
            socket.BeginConnect(ipEP, new AsyncCallback(Connected), socket);
        }

        // 서버로 보낼 데이터를 큐에 넣는다 - 
        public void Write(MLogData data)
        {
            _sendLogDataQueue.Enqueue(data);
        }

        // 커넥트 콜백
        void Connected(System.IAsyncResult iar)
        {
            // _socket is assigned before EndConnect, so it is non-null even after a failed
            // connect; sendQueue then keeps waiting because Connected stays false.
            _socket = (Socket)iar.AsyncState;
            try
            {
                _socket.EndConnect(iar);
                _socket.BeginReceive(_packetSizeBuffer, 0, 4, 0, new AsyncCallback(ReceiveDataSize), _socket);
            }
            catch (SocketException e)
            {
                e.ToString();
                UnityEngine.Debug.LogWarning("[MLogSocketWriter] SocketException : can not connect to " + ip);
            }
            return;
        }

        // 데이터 사이즈 받는 콜백
        void ReceiveDataSize(System.IAsyncResult iar)
        {
            // Allocates a buffer the size of the byte count just received, at most 4, and starts a
            // second read of that many bytes, which ReceiveData handles.
            Socket client = (Socket)iar.AsyncState;
            int received = client.EndReceive(iar);

            _receiveDataBuffer = new byte[received];

            _socket.BeginReceive(_receiveDataBuffer, 0, received, 0, new AsyncCallback(ReceiveData), _socket);
        }

        // 데이터 받는 부분 -- 로그 쓰는 클라이언트라서 데이터 받을 일은 없다.
        void ReceiveData(System.IAsyncResult iar)
        {
        }

        // 데이터 보내기 완료
        void SendDataComplete(System.IAsyncResult iar)
        {
            Socket client = (Socket)iar.AsyncState;

            client.EndSend(iar);
            // Clearing the flag on this async callback lets the next frame's sendQueue pass send
            // the next record.
            _isSocketWorking = false;
        }

        IEnumerator sendQueue()
        {
            while (true)
            {
                // Until a connection exists, records written in the meantime stay queued and the
                // coroutine just yields each frame.
                if (_socket == null || _socket.Connected == false)
                {
                    yield return null;
                    continue;
                }

                if (_isSocketWorking == false)
                {
                    if (_sendLogDataQueue.Count > 0)
                    {
                        // Only one record is taken per frame, and only when no send is pending.
                        MLogData data = _sendLogDataQueue.Dequeue();

                        MemoryStream stream = new MemoryStream();
                        var formatter = new BinaryFormatter();
                        formatter.Serialize(stream, data);

                        long dataSize = stream.Length;
                        // Frame layout is a 4-byte int length from BitConverter in machine byte
                        // order, then the serialized bytes. For a 120-byte payload, sendByte is
                        // 124 bytes and its first 4 encode 120.
                        byte[] dataSizeBytes = System.BitConverter.GetBytes((int)dataSize);
                        byte[] sendByte = new byte[sizeof(int) + stream.Length];

                        System.Buffer.BlockCopy(dataSizeBytes, 0, sendByte, 0, sizeof(int));
                        System.Buffer.BlockCopy(stream.ToArray(), 0, sendByte, sizeof(int), (int)stream.Length);


                        _isSocketWorking = true;
                        _socket.BeginSend(sendByte, 0, sizeof(int) + (int)dataSize, 0, new AsyncCallback(SendDataComplete), _socket);
                    }
                }

                yield return null;
            }
        }

        public static string GetHostEntry()
        {
            // Resolves the local host name and returns the first address in the list, which may be
            // IPv4 or IPv6 depending on resolver order.
            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            return hostEntry.AddressList[0].ToString();
        }
    }
}
