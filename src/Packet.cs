using System;
using System.Collections.Generic;
using System.Text;

/**
 * 서버와 통신에 필요한 메시지 궁극의 Packet 클래스 입니다.
 * 데이터 타입 별 read, write 처리를 하고 있습니다.
 * 콜렉션 처리 등에 관하여 추가적인 수정이 필요할 수 있습니다.
 * read는 서버에서 들어오는 데이터를 처리하기 위하여 사용됩니다.(주의 : 소스불량을 고치기 위해서 write를 하지 마십시요. 송신 수신 구조가 바뀌었습니다.)
 * write는 서버로 보낼 패킷 정보를 구성하기 위해서 사용됩니다.
 */
public class Packet
{
    /// <summary>
    /// Read cursor into buffer. Writes always append at the end and never move it.
    /// </summary>
    private int bufferIndex;
    private List<byte> buffer;

    public Packet()
    {
        bufferIndex = 0;
        buffer = new List<byte>();
    }

    /**
     * 패킷 일기 또는 쓰기 시작시 버퍼의 위치를 초기화하는 함수
     */
    public void Init()
    {
        // Only rewinds the read position and keeps the bytes, so a packet can be read again from
        // the start.
        bufferIndex = 0;
    }

    /**
     * 패킷 일기 또는 쓰기 시작시 버터를 비우고 버퍼 위치 초기화
     */
    public void Clear()
    {
        Init();
        buffer.Clear();
    }


    #region Read
    /**
     * 버퍼에 있는 4바이트를 읽어서 int형으로 형변환 처리
     */
    public int ReadInt32()
    {
        // Values on the wire are big-endian. Reversing assumes a little-endian host for
        // BitConverter. Example: bytes 00 00 01 02 read as 258. GetRange throws if fewer than 4
        // bytes remain.
        byte[] retBytes = buffer.GetRange(bufferIndex, 4).ToArray();
        bufferIndex += 4;
        Array.Reverse(retBytes);
        return BitConverter.ToInt32(retBytes, 0);
    }

    /**
     * 버퍼에 있는 2바이트를 읽어서 short형으로 형변환 처리
     */
    public short ReadInt16()
    {
        byte[] retBytes = buffer.GetRange(bufferIndex, 2).ToArray();
        bufferIndex += 2;
        Array.Reverse(retBytes);
        return BitConverter.ToInt16(retBytes, 0);
    }

    /**
     * 버퍼에 있는 8바이트를 읽어서 long형으로 형변환 처리
     */
    public long ReadInt64()
    {
        byte[] retBytes = buffer.GetRange(bufferIndex, 8).ToArray();
        bufferIndex += 8;
        Array.Reverse(retBytes);
        return BitConverter.ToInt64(retBytes, 0);
    }

    /**
     * 버퍼에 있는 4바이트를 읽어서 float형으로 형변환 처리
     */
    public float ReadFloat()
    {
        byte[] retBytes = buffer.GetRange(bufferIndex, 4).ToArray();
        bufferIndex += 4;
        Array.Reverse(retBytes);
        return BitConverter.ToSingle(retBytes, 0);
    }

    /**
     * 버퍼에 있는 8바이트를 읽어서 double형으로 형변환 처리
     */
    public double ReadDouble()
    {
        byte[] retBytes = buffer.GetRange(bufferIndex, 8).ToArray();
        bufferIndex += 8;
        Array.Reverse(retBytes);
        return BitConverter.ToDouble(retBytes, 0);
    }

    /**
     * 버퍼에 있는 4바이트를 읽음
     * 첫 4바이트는 무조건 문자열의 길이로 사용됨
     * 해당 길이 문자열을 읽어서 string형으로 형변환 처리
     * 주의 : 문자열문 읽을 때는 문자열의 길이를 무조건 문자열 바로 앞 4바이트에 포함해야 함.
     */
    public string ReadString()
    {
        // Length prefix is a byte count, not a char count. A negative or oversized prefix makes
        // GetRange throw.
        int size = ReadInt32();

        byte[] retBytes = buffer.GetRange(bufferIndex, size).ToArray();
        bufferIndex += size;

        return Encoding.UTF8.GetString(retBytes);
    }

    public bool ReadBool()
    {
        // One byte; any nonzero value reads as true.
        byte[] retBytes = buffer.GetRange(bufferIndex, 1).ToArray();
        bufferIndex += 1;

        return BitConverter.ToBoolean(retBytes, 0);
    }
    #endregion

    #region Write
    /**
     * 버퍼에 int형 데이터를 추가
     */
    public void Write(int nInt)
    {
        // Stored most significant byte first so ReadInt32 can undo it. Example: 1 becomes 00 00 00
        // 01.
        byte[] bytes = BitConverter.GetBytes(nInt);
        Array.Reverse(bytes);
        Write(bytes);
    }

    /**
     * 버퍼에 short형 데이터를 추가
     */
    public void Write(short nShort)
    {
        byte[] bytes = BitConverter.GetBytes(nShort);
        Array.Reverse(bytes);
        Write(bytes);
    }

    /**
     * 버퍼에 long형 데이터를 추가
     */
    public void Write(long nLong)
    {
        byte[] bytes = BitConverter.GetBytes(nLong);
        Array.Reverse(bytes);
        Write(bytes);
    }

    /**
     * 버퍼에 float형 데이터를 추가
     */
    public void Write(float fFloat)
    {
        byte[] bytes = BitConverter.GetBytes(fFloat);
        Array.Reverse(bytes);
        Write(bytes);
    }

    /**
     * 버퍼에 double형 데이터를 추가
     */
    public void Write(double fDouble)
    {
        byte[] bytes = BitConverter.GetBytes(fDouble);
        Array.Reverse(bytes);
        Write(bytes);
    }

    /**
     * 버퍼에 string형 데이터를 추가
     * 데이터의 길이를 먼저 버퍼에 넣은 후 버퍼에 string형 데이터를 추가
     */
    public void Write(string szStr)
    {
        // The UTF-8 byte count goes out as the prefix, so multibyte characters count more than
        // once. Example: two Hangul syllables give 6.
        int size = Encoding.UTF8.GetByteCount(szStr);
        Write(size);
        byte[] bytes = new byte[Math.Max(100, size)];
        byte[] szByteArray = new byte[size];
        Encoding.UTF8.GetBytes(szStr, 0, szStr.Length, szByteArray, 0);

        Array.Copy(szByteArray, bytes, size);
        // Only size bytes are appended, so the padding of the scratch array never reaches
        // the wire.
        Write(bytes, size);
    }

    /**
     * 버퍼에 bool형 데이터를 추가
     */
    public void Write(bool bFlag)
    {
        // bool maps to one byte, 01 or 00, which matches ReadBool.
        byte[] bytes = BitConverter.GetBytes(bFlag);
        Write(bytes, 1);
    }
    #endregion

    private void Write(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; ++i)
        {
            buffer.Add(bytes[i]);
        }
    }

    private void Write(byte[] bytes, int size)
    {
        for (int i = 0; i < size; ++i)
        {
            buffer.Add(bytes[i]);
        }
    }
}
