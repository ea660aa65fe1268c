/// <summary>
/// Gift request and reply for one friend, identified by a fixed 64-byte string field after the
/// JPPacket header. The reply repeats the id and appends a one-byte m_GiveFlag, so its body is 65
/// bytes. Each Read mirrors its Write field by field, and Size sums the same widths.
/// </summary>
public class JPPacketLineFriendGiveReq : JPPacket
{

    public const short g_Type = 15140;

    public string m_FriendAccountID;




    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        MUtil.WriteString(Write, this.m_FriendAccountID, iOffset, 64);
        // Always advances 64 bytes, so the next field's position does not depend on the id's
        // length.
        iOffset += 64;


        return iOffset;
    }



    //Set
    public void Set(JPPacketLineFriendGiveReq pIn)
    {
        base.Set(pIn);
        this.m_FriendAccountID = pIn.m_FriendAccountID;


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);
        this.m_FriendAccountID = MUtil.ReadString(Read, iOffset, 64);
        iOffset += 64;


        return iOffset;
    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        size += 64;


        return size;
    }


}


public class JPPacketLineFriendGiveAck : JPPacket
{
    public const short g_Type = 15141;


    public string m_FriendAccountID;
    public byte m_GiveFlag;




    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        MUtil.WriteString(Write, this.m_FriendAccountID, iOffset, 64);
        iOffset += 64;
        // m_GiveFlag sits directly after the 64-byte id, at body offset 64.
        Write[iOffset] = this.m_GiveFlag;
        iOffset++;


        return iOffset;
    }



    //Set
    public void Set(JPPacketLineFriendGiveAck pIn)
    {
        base.Set(pIn);
        this.m_FriendAccountID = pIn.m_FriendAccountID;
        this.m_GiveFlag = pIn.m_GiveFlag;


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);
        this.m_FriendAccountID = MUtil.ReadString(Read, iOffset, 64);
        iOffset += 64;
        this.m_GiveFlag = Read[iOffset];
        iOffset++;


        return iOffset;
    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        size += 64;
        // Matches Write: 64 bytes of id plus the flag byte.
        size += 1;


        return size;
    }


}
