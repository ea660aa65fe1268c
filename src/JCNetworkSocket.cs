/*
 * Runs a TCP client on SocketAsyncEventArgs. Packets are queued with optional response callbacks,
 * encrypted past their header and sent one at a time. Received bytes are split into packets,
 * decrypted and passed to handlers registered per packet type. Tick must be called regularly from
 * the main loop: it advances the connection state, consumes finished I/O and posts new sends and
 * receives. Each SocketAsyncEventArgs keeps an EIOState in UserToken (None idle, Work pending,
 * Complete finished); Process sets it on completion and the Complete methods set it back to None.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Reflection;

public class JCNetworkSocket
{
    /// <summary>
    /// Size of the receive buffer and the largest packet size RecvComplete accepts.
    /// </summary>
    public const int BUFFER_SIZE_MAX = 16384;

    /// <summary>
    /// Keyed by packet type; holds the handler and the packet instance that incoming bytes of that
    /// type are read into.
    /// </summary>
    private Dictionary<short, JCParserInfo> m_ParserDic = new Dictionary<short, JCParserInfo>();

    // Network socket
    private Socket m_Socket;
    /// <summary>
    /// None, Connect, Update or Close; Tick dispatches on it.
    /// </summary>
    private ESocketState m_SocketState;
    private SocketAsyncEventArgs m_RecvEventArgs;
    /// <summary>
    /// Receive deadline: when it passes, OnUpdate closes the connection.
    /// </summary>
    private float m_RecvTime;
    private SocketAsyncEventArgs m_SendEventArgs;
    /// <summary>
    /// Send deadline: when it passes, OnUpdate queues an alive packet.
    /// </summary>
    private float m_SendTime;

    // Packets waiting to be sent and the callbacks waiting for the server's response
    private List<JCCallbackInfo> m_RecvList = new List<JCCallbackInfo>();
    /// <summary>
    /// Entries in m_SendList are still queued; entries in m_RecvList were sent and are waiting for
    /// a response carrying their ID.
    /// </summary>
    private List<JCCallbackInfo> m_SendList = new List<JCCallbackInfo>();
    private short m_CallbackID;

    private float m_UpdateTime;

    /// <summary>
    /// Header size, taken from an empty JPPacket. Crypt leaves this many leading bytes unencrypted,
    /// and RecvComplete needs this many bytes before it can read a header.
    /// </summary>
    private int m_PacketHeaderSize = new JPPacket().Size();

    /// <summary>
    /// Static, so these limits are shared by every instance.
    /// </summary>
    public static int m_iAutoTryingCount = 3;
    public static float m_fWaitConnectTime = 10.0f;
    protected bool m_bTryingConnect = false;
    protected int m_iTryingConnectCount = 0;
    protected float m_fTryingConnectTime = 0.0f;
    protected bool m_bTerminate = false;
    protected bool m_bIsLoginSuccess = false;

    /// <summary>
    /// Ignores null arguments, packets whose type is not positive, and types that already have a
    /// parser. Each of these cases only logs a warning.
    /// </summary>
    public void Register(JPPacket packet, JCParserFunc func)
    {
        if (packet == null || func == null)
        {
            Debug.LogWarning(Time.realtimeSinceStartup + "]Failed Register - null");
            return;
        }

        short iPacketType = 0;

        // The packet type is the value of the first public static field that reflection returns
        // for the packet's class.
        FieldInfo[] fields = packet.GetType().GetFields(BindingFlags.Public | BindingFlags.Static);
        if (fields.Length > 0)
        {
            iPacketType = (short)fields[0].GetValue(packet);
        }

        if (iPacketType <= 0)
        {
            Debug.LogWarning(Time.realtimeSinceStartup + "]Failed Register - packettype");
            return;
        }

        JCParserInfo info = null;
        if (m_ParserDic.TryGetValue(iPacketType, out info))
        {
            Debug.LogWarning(Time.realtimeSinceStartup + "]already Register - " + iPacketType);
            return;
        }

        // This one instance is overwritten by every later packet of the type, so the handler
        // receives the same object each time.
        info = new JCParserInfo();
        info.m_Packet = packet;
        info.m_Size = (short)packet.Size();
        info.m_Func = func;

        m_ParserDic.Add(iPacketType, info);
    }

    /// <summary>
    /// Header bytes are copied unchanged and summed modulo 256 to seed the cipher byte. Every later
    /// byte is XORed with the next cipher byte, so the same call both encrypts and decrypts. Dst
    /// and Src may be the same array, because each byte is read before it is written. The header
    /// loop always copies m_PacketHeaderSize bytes, even when Size is smaller.
    /// </summary>
    public void Crypt(byte[] Dst, int DstOffset, byte[] Src, int SrcOffset, int Size)
    {
        byte Cipher = 0;

        int iDstOffset = DstOffset;
        int iSrcOffset = SrcOffset;

        for (int i = 0; i < m_PacketHeaderSize; i++)
        {
            Cipher = (byte)(Cipher + Src[iSrcOffset]);
            Dst[iDstOffset] = Src[iSrcOffset];
            iDstOffset++;
            iSrcOffset++;
        }

        for (int i = m_PacketHeaderSize; i < Size; i++)
        {
            // If the header sums to 1, the first key byte is (1*253+195)%256 = 192 and the next is
            // (192*253+195)%256 = 131.
            Cipher = (byte)(Cipher * 253 + 195);
            Dst[iDstOffset] = (byte)(Src[iSrcOffset] ^ Cipher);
            iDstOffset++;
            iSrcOffset++;
        }
    }

    /// <summary>
    /// Runs at most once every 0.05 seconds.
    /// </summary>
    public void Tick()
    {
        if (m_UpdateTime > Time.realtimeSinceStartup)
        {
            return;
        }

        m_UpdateTime = Time.realtimeSinceStartup + 0.05f;

        // A socket that has disconnected is discarded only after both operations are idle, so a
        // completion can never touch arguments that are already released.
        if ((m_Socket != null) && (!m_Socket.Connected) && ((int)m_RecvEventArgs.UserToken == (int)EIOState.None) && ((int)m_SendEventArgs.UserToken == (int)EIOState.None))
        {
            CloseComplete();
            return;
        }

        switch (m_SocketState)
        {
            case ESocketState.Connect:
                {
                    OnConnect();
                }
                break;

            case ESocketState.Update:
                {
                    OnUpdate();
                }
                break;

            case ESocketState.Close:
                {
                    OnClose();
                }
                break;
        }

        // The connection attempt has timed out m_fWaitConnectTime seconds after Connect. The
        // attempt count is set to m_iAutoTryingCount before closing.
        if (m_bTryingConnect && m_fWaitConnectTime + m_fTryingConnectTime < Time.realtimeSinceStartup)
        {
            m_iTryingConnectCount = m_iAutoTryingCount;
            Close();
        }
    }

    /// <summary>
    /// Completion handler for both argument objects; it is also called directly when an operation
    /// finishes at once. On failure it closes the socket and sets the token to None, so Tick's
    /// disconnect check can tear down. A finished connect moves the state to Connect, which the
    /// next Tick passes to OnConnect.
    /// </summary>
    public void Process(object sender, SocketAsyncEventArgs EventArgs)
    {
        if (EventArgs.SocketError != SocketError.Success)
        {
            Close();
            EventArgs.UserToken = EIOState.None;
            return;
        }

        if (EventArgs.LastOperation == SocketAsyncOperation.Connect)
        {
            m_SocketState = ESocketState.Connect;
        }

        EventArgs.UserToken = EIOState.Complete;
    }

    /// <summary>
    /// Resolves the host, creates a TCP socket for an IPv4 or IPv6 address and starts an
    /// asynchronous connect through m_SendEventArgs. The connect's Complete token is later cleared
    /// by SendComplete in the first Update tick. Each stage swallows its own exceptions.
    /// </summary>
    public void Connect(string ServerIP, int ServerPort)
    {
        IPAddress address = null;

        try
        {
            IPHostEntry host = Dns.GetHostEntry(ServerIP);

            m_Socket = null;
            

            for (int i = 0; i < host.AddressList.Length; i++)
            {
                address = host.AddressList[i];
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    m_Socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    if (m_Socket != null)
                    {
                        // Linger on with a zero timeout makes Close reset the connection at once;
                        // NoDelay turns off Nagle batching.
                        m_Socket.LingerState = new LingerOption(true, 0);
                        m_Socket.NoDelay = true;
                        break;
                    }
                }
            }

            for (int i = 0; i < host.AddressList.Length; i++)
            {
                address = host.AddressList[i];
                if (address.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    m_Socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    if (m_Socket != null)
                    {
                        m_Socket.LingerState = new LingerOption(true, 0);
                        m_Socket.NoDelay = true;
                        break;
                    }
                }
            }

            m_bTryingConnect = true;
            m_fTryingConnectTime = Time.realtimeSinceStartup;
            m_iTryingConnectCount++;
        }
        catch
        {
        }

        try
        {
            m_RecvEventArgs = new SocketAsyncEventArgs();
            m_RecvEventArgs.Completed += new System.EventHandler<SocketAsyncEventArgs>(Process);
            // The receive buffer is allocated once per connection and reused by every receive.
            m_RecvEventArgs.SetBuffer(new byte[BUFFER_SIZE_MAX], 0, BUFFER_SIZE_MAX);
            m_RecvEventArgs.UserToken = EIOState.None;
        }
        catch
        {
        }

        try
        {
            m_SendEventArgs = new SocketAsyncEventArgs();
            m_SendEventArgs.Completed += new System.EventHandler<SocketAsyncEventArgs>(Process);
        }
        catch
        {
        }

        IPAddress parseaddress = null;
        try
        {
            if (IPAddress.TryParse(ServerIP, out parseaddress))
            {
                DataManager.Log("Connect() #1 - " + parseaddress + ", " + ServerPort);
                m_SendEventArgs.RemoteEndPoint = new IPEndPoint(parseaddress, ServerPort);
            }
            else
            {
                // When ServerIP is a host name, the endpoint uses the address that the resolution
                // loops left in address.
                DataManager.Log("Connect() #2 - " + address + ", " + ServerPort);
                m_SendEventArgs.RemoteEndPoint = new IPEndPoint(address, ServerPort);
            }
        }
        catch
        {
        }

        m_SendEventArgs.UserToken = EIOState.Work;
        try
        {
            if (m_Socket != null)
            {
                // An operation that finishes at once returns false and raises no Completed event.
                if (!m_Socket.ConnectAsync(m_SendEventArgs)) Process(m_Socket, m_SendEventArgs);
            }

            // Starts the 45-second receive deadline and the 15-second idle-send timer.
            m_RecvTime = Time.realtimeSinceStartup + 45.0f;
            m_SendTime = Time.realtimeSinceStartup + 15.0f;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(Time.realtimeSinceStartup + "]" + e.Message);
            Close();
            m_SendEventArgs.UserToken = EIOState.None;
        }
    }

    public void ConnectComplete()
    {
        m_SocketState = ESocketState.Update;
        m_bTryingConnect = false;
        m_fTryingConnectTime = 0;
        m_iTryingConnectCount = 0;
    }

    /// <summary>
    /// Closes the socket but keeps the reference. Tick then finds it disconnected and calls
    /// CloseComplete, which sets the state to Close. The next Tick's OnClose sets it to None.
    /// </summary>
    public void Close()
    {
        m_bIsLoginSuccess = false;

        if (m_Socket == null)
        {
            return;
        }

        m_Socket.Close();
        m_fTryingConnectTime = 0.0f;
        m_bTryingConnect = false;
    }

    /// <summary>
    /// Drops the socket and both argument objects so that CheckTryConnect can allow a new
    /// connection.
    /// </summary>
    public void CloseComplete()
    {
        m_Socket = null;
        m_RecvEventArgs = null;
        m_SendEventArgs = null;
        m_SocketState = ESocketState.Close;
    }

    /// <summary>
    /// Queues a packet. It fills in the size and the type (read as in Register) and assigns the
    /// next callback ID. A non-null func is called later with the third header short of the
    /// response.
    /// </summary>
    public void Send(JCCallbackFunc func, JPPacket Packet, bool Direct = false)
    {
        Packet.m_Size = (short)Packet.Size();

        FieldInfo[] fields = Packet.GetType().GetFields(BindingFlags.Public | BindingFlags.Static);
        if (fields.Length > 0)
        {
            Packet.m_Type = (short)fields[0].GetValue(Packet);
        }

        m_CallbackID++;

        // IDs run from 1 to 32767: after 32767 the increment wraps to -32768, and that is reset to
        // 1.
        if (m_CallbackID <= 0)
        {
            m_CallbackID = 1;
        }

        // If it contains packet user sent previously, we remove that packet
        for (int i = 0; i < m_SendList.Count;)
        {
            // Drops a queued entry that reuses this ID, and any queued packet of type 19030 or
            // 10000 when the new packet has the same type, so at most one of each stays queued.
            if (m_SendList[i].m_ID == m_CallbackID || Packet.m_Type == 19030 && m_SendList[i].m_Packet.m_Type == 19030 || Packet.m_Type == 10000 && m_SendList[i].m_Packet.m_Type == 10000)
            {
                m_SendList.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        // Remove callbacks still waiting under the same callback id
        for (int i = 0; i < m_RecvList.Count;)
        {
            // Once the ID wraps, an older request still waiting under it is dropped, so a response
            // matches only the newest request.
            if (m_RecvList[i].m_ID == m_CallbackID)
            {
                m_RecvList.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        Packet.m_CallbackID = m_CallbackID;

        JCCallbackInfo Info = new JCCallbackInfo();
        Info.m_ID = m_CallbackID;
        Info.m_Packet = Packet;
        Info.m_Func = func;

        // Direct packets skip ahead of the queue.
        if (Direct)
        {
            m_SendList.Insert(0, Info);
        }
        else
        {
            m_SendList.Add(Info);
        }

        if (func != null)
        {
            OnWait(true);
        }
    }

    /// <summary>
    /// Sends at most one packet, and only while no send or connect is in flight. Until
    /// m_bIsLoginSuccess is set, only packets of type 19030 are sent; all others stay queued.
    /// </summary>
    public void Send()
    {
        if (m_Socket == null || m_SendEventArgs == null)
        {
            return;
        }

        if ((int)m_SendEventArgs.UserToken != (int)EIOState.None)
        {
            return;
        }

        if (m_SendList.Count <= 0)
        {
            return;
        }

        JCCallbackInfo Info = null;
        if (m_bIsLoginSuccess == true)
        {
            Info = m_SendList[0];
            m_SendList.RemoveAt(0);
        }
        else
        {
            for (int i = 0; i < m_SendList.Count; i++)
            {
                if (m_SendList[i].m_Packet.m_Type == 19030)
                {
                    Info = m_SendList[i];
                    m_SendList.RemoveAt(i);
                    break;
                }
            }
        }

        if (Info == null)
        {
            return;
        }

        // The callback starts waiting before the bytes go out, so a fast response always finds it.
        if (Info.m_Func != null)
        {
            m_RecvList.Add(Info);
        }

        byte[] Temp = new byte[Info.m_Packet.m_Size];
        Info.m_Packet.Write(Temp, 0);

        // Encrypts the serialized packet in place.
        Crypt(Temp, 0, Temp, 0, Info.m_Packet.m_Size);

        m_SendEventArgs.SetBuffer(Temp, 0, Temp.Length);
        m_SendEventArgs.UserToken = EIOState.Work;

        if (Info.m_Packet.m_Type != 10000 && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            Debug.LogWarning(Time.realtimeSinceStartup + "]Send - (" + Info.m_Packet.m_CallbackID.ToString() + ")" + Info.m_Packet.ToString());
        }

        try
        {
            if (!m_Socket.SendAsync(m_SendEventArgs)) Process(m_Socket, m_SendEventArgs);
            // Any successful post pushes the alive packet back by 15 seconds.
            m_SendTime = Time.realtimeSinceStartup + 15.0f;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(Time.realtimeSinceStartup + "]" + e.Message);
            Close();
            m_SendEventArgs.UserToken = EIOState.None;
        }
    }

    /// <summary>
    /// Releases the send buffer after a finished send or connect, so the next Send can run.
    /// </summary>
    public void SendComplete()
    {
        if (m_Socket == null || m_SendEventArgs == null)
        {
            return;
        }

        if ((int)m_SendEventArgs.UserToken != (int)EIOState.Complete)
        {
            return;
        }
        m_SendEventArgs.UserToken = EIOState.None;
        m_SendEventArgs.SetBuffer(null, 0, 0);
    }

    /// <summary>
    /// Posts a receive into the free part of the buffer, after any leftover bytes.
    /// </summary>
    public void Recv()
    {
        if (m_Socket == null || m_RecvEventArgs == null)
        {
            return;
        }

        if ((int)m_RecvEventArgs.UserToken != (int)EIOState.None)
        {
            return;
        }

        m_RecvEventArgs.UserToken = EIOState.Work;
        try
        {
            if (!m_Socket.ReceiveAsync(m_RecvEventArgs)) Process(m_Socket, m_RecvEventArgs);
            // Each post pushes the deadline 45 seconds ahead. Because a new receive is only posted
            // after the previous one is consumed, 45 seconds without data closes the connection.
            m_RecvTime = Time.realtimeSinceStartup + 45.0f;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(Time.realtimeSinceStartup + "]" + e.Message);
            Close();
            m_RecvEventArgs.UserToken = EIOState.None;
        }
    }

    /// <summary>
    /// Parses every complete packet in the buffer. Each header holds four little-endian shorts:
    /// size, type, the value read into iPacketHeaderSize, and callback ID. A registered handler
    /// runs first. Then the matching waiting callback, if any, gets the third short, and OnResult
    /// gets it too.
    /// </summary>
    public void RecvComplete()
    {
        if (m_Socket == null || m_RecvEventArgs == null)
        {
            return;
        }

        if ((int)m_RecvEventArgs.UserToken != (int)EIOState.Complete)
        {
            return;
        }

        int iOffset = 0;
        byte[] Temp = m_RecvEventArgs.Buffer;

        int iWaitSize = 0;
        JCParserInfo Info = null;

        // Offset counts the bytes left from the previous read, so this is the total number of
        // unparsed bytes.
        iWaitSize = m_RecvEventArgs.Offset + m_RecvEventArgs.BytesTransferred;
        while (iWaitSize >= m_PacketHeaderSize)
        {
            short iSize = System.BitConverter.ToInt16(Temp, iOffset);
            short iType = System.BitConverter.ToInt16(Temp, iOffset + 2);
            short iPacketHeaderSize = System.BitConverter.ToInt16(Temp, iOffset + 4);
            short iCallbackID = System.BitConverter.ToInt16(Temp, iOffset + 6);

            string strPacketType = string.Empty;
            string strPacketResult = string.Empty;
            string strPacketFunc = string.Empty;

            // A size that is impossible closes the connection, because the stream can no longer be
            // split.
            if (iSize < m_PacketHeaderSize || iSize > BUFFER_SIZE_MAX)
            {
                m_RecvEventArgs.UserToken = EIOState.None;
                Close();
                Debug.LogWarning(Time.realtimeSinceStartup + "]Wrong packet size");
                return;
            }

            // A partial packet stays in the buffer until more bytes arrive.
            if (iWaitSize < iSize)
            {
                break;
            }

            if (m_ParserDic.TryGetValue(iType, out Info) == true)
            {
                strPacketType = Info.m_Packet.ToString();

                byte[] Temp2 = new byte[Info.m_Size];
                // Decrypts no more than the registered size, so a longer incoming packet still
                // fits Temp2.
                Crypt(Temp2, 0, Temp, iOffset, System.Math.Min(Info.m_Size, iSize));
                Info.m_Packet.Read(Temp2, 0);
                Info.m_Func(Info.m_Packet);
            }
            else
            {
                strPacketType = iType.ToString();
            }

            // Packets of unregistered types still resolve callbacks and reach OnResult.
            for (int i = 0; i < m_RecvList.Count; i++)
            {
                if (m_RecvList[i].m_ID != iCallbackID)
                {
                    continue;
                }

                JCCallbackInfo callback_info = m_RecvList[i];
                m_RecvList.RemoveAt(i);
                OnWait(false);
                strPacketFunc = callback_info.m_Func.Method.ReflectedType.ToString() + "." + callback_info.m_Func.Method.Name;
                callback_info.m_Func(iPacketHeaderSize);
                break;
            }

            if (iPacketHeaderSize == 0)
            {
                strPacketResult = string.Empty;
            }
            else
            {
                strPacketResult = ((EErrorType)iPacketHeaderSize).ToString();
            }

            // OnResult sees every packet's result, including those with no callback.
            OnResult(iPacketHeaderSize);

            if (iType != 10001 && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
            {
                DataManager.LogWarning(Time.realtimeSinceStartup + "]Recv - (" + iCallbackID.ToString() + ")" + strPacketType + " " + strPacketFunc + " " + strPacketResult);
            }

            iWaitSize -= iSize;
            iOffset += iSize;
        }

        // Moves the unparsed tail to the front. For example, 100 bytes holding a 60-byte packet
        // leave iOffset 60 and iWaitSize 40, and the 40 bytes move to offset 0.
        System.Buffer.BlockCopy(Temp, iOffset, Temp, 0, BUFFER_SIZE_MAX - iOffset);

        m_RecvEventArgs.UserToken = EIOState.None;
        // The next receive writes after the leftover bytes: with 40 left, at offset 40 with room
        // for 16344.
        m_RecvEventArgs.SetBuffer(iWaitSize, BUFFER_SIZE_MAX - iWaitSize);
    }

    /// <summary>
    /// Removes every waiting callback and calls each one with 11, ignoring any exception a callback
    /// throws.
    /// </summary>
    public void ReconnectFuncCall()
    {
        if (m_RecvList == null || m_RecvList.Count <= 0)
        {
            return;
        }

        int iCount = m_RecvList.Count;
        // Takes entries from the front up to the starting count, so entries added during the loop
        // are not called. The Clear below discards them.
        for (int i = 0; i < iCount; i++)
        {
            JCCallbackInfo Info = m_RecvList[0];
            m_RecvList.RemoveAt(0);

            if (Info == null || Info.m_Func == null)
            {
                continue;
            }

            try
            {
                Info.m_Func(11);
            }
            catch
            {
            }
        }

        m_RecvList.Clear();
    }

    public virtual void OnConnect()
    {
        ConnectComplete();
    }

    /// <summary>
    /// Waiting callbacks are dropped without being called, and state None lets CheckTryConnect
    /// allow a reconnect.
    /// </summary>
    public virtual void OnClose()
    {
        m_RecvList.Clear();
        m_SocketState = ESocketState.None;
    }

    /// <summary>
    /// Finished operations are consumed first, so their tokens return to None before new receives
    /// and sends are posted in this same tick.
    /// </summary>
    public virtual void OnUpdate()
    {
        RecvComplete();
        SendComplete();

        // The receive deadline has passed, so the connection is closed instead of posting more
        // I/O.
        if (m_RecvTime < Time.realtimeSinceStartup)
        {
            Close();
        }
        else
        {
            Recv();
            Send();

            // When nothing was sent to the server for 15 seconds, we send an alive packet
            if (m_SendTime < Time.realtimeSinceStartup)
            {
                // Sent ahead of the queue, with no callback. Send's type-10000 rule keeps only one
                // alive packet queued.
                JPPacketAliveReq Packet = new JPPacketAliveReq();
                Packet.m_Size = (short)Packet.Size();
                Packet.m_Type = 10000;
                Packet.m_CallbackID = 0;
                Send(null, Packet, true);
            }
        }
    }

    public virtual void OnWait(bool Flag)
    {
    }

    public virtual void OnResult(short Error)
    {
    }

    #region Check

    /// <summary>
    /// True only when the previous connection is fully torn down (socket null and state None) and
    /// packets are waiting to be sent.
    /// </summary>
    public bool CheckTryConnect()
    {
        if (m_Socket != null)
        {
            // connect data exist
            return false;
        }

        if (m_SendList.Count <= 0)
        {
            return false;
        }

        if (m_SocketState != ESocketState.None)
        {
            // not close
            return false;
        }

        return true;
    }

    #endregion

    #region Getter

    public ESocketState GetSocketState()
    {
        return m_SocketState;
    }

    #endregion

    /// <summary>
    /// Opens the server's market path if it is set, otherwise a fixed store page, and only when bOK
    /// is true. Pauses logging and quits the application either way.
    /// </summary>
    public static void AppUpdateFunc(bool bOK)
    {
        if (bOK)
        {
            if (!string.IsNullOrEmpty(DataManager.Instance().m_ServerMarketPath))
            {
                Application.OpenURL(DataManager.Instance().m_ServerMarketPath);
            }
            else
            {
                Application.OpenURL("market://details?id=com.example.game");
            }
        }

        LogManager.Pause();
        Application.Quit();
    }

    /// <summary>
    /// Switches scenes whatever bOK is.
    /// </summary>
    public static void ReLogin(bool bOK)
    {
        LoginScene.m_bChangeServer = true;
        SceneManager.ChangeCIScene();
    }
}
