/// <summary>
/// Invite request and its reply, both keyed by a friend account id sent as a fixed 64-byte string
/// field after the JPPacket header. The reply adds one byte, m_Reward, right after the id, so its
/// body is 65 bytes against the request's 64. Write, Read and Size must keep the same order and
/// widths.
/// </summary>
public class JPPacketInviteLineFriendReq : JPPacket
{

    public const short g_Type = 15120;

    public string m_FriendAccountID;




    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        MUtil.WriteString(Write, this.m_FriendAccountID, iOffset, 64);
        // The offset moves by the full 64 bytes whatever the string's length, which keeps the
        // field at a fixed width.
        iOffset += 64;


        return iOffset;
    }



    //Set
    public void Set(JPPacketInviteLineFriendReq pIn)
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



public class JPPacketInviteLineFriendAck : JPPacket
{
    public const short g_Type = 15121;


    public string m_FriendAccountID;
    public byte m_Reward;




    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        MUtil.WriteString(Write, this.m_FriendAccountID, iOffset, 64);
        iOffset += 64;
        // A single raw byte, written and read directly without a helper.
        Write[iOffset] = this.m_Reward;
        iOffset++;


        return iOffset;
    }



    //Set
    public void Set(JPPacketInviteLineFriendAck pIn)
    {
        base.Set(pIn);
        this.m_FriendAccountID = pIn.m_FriendAccountID;
        this.m_Reward = pIn.m_Reward;


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);
        this.m_FriendAccountID = MUtil.ReadString(Read, iOffset, 64);
        iOffset += 64;
        this.m_Reward = Read[iOffset];
        iOffset++;


        return iOffset;
    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        size += 64;
        // 64 for the id plus 1 for m_Reward, matching the two advances in Write and Read.
        size += 1;


        return size;
    }


}
