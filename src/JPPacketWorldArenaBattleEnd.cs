/*
 * Battle-end request and result for the world arena. The request is only the JPPacket header. The
 * result packs ten fields with no padding: three 4-byte ints, a byte, five 4-byte ints and a final
 * byte, for 34 bytes after the header. Write and Read walk that exact order and Size adds the same
 * widths, so a field added to one must be added to all three.
 */
using System;

public class JPPacketWorldArenaBattleEndReq : JPPacket
{

    public const short g_Type = 16910;



    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);




        return iOffset;
    }



    //Set
    public void Set(JPPacketWorldArenaBattleEndReq pIn)
    {
        base.Set(pIn);


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);


        return iOffset;
    }


    //Size
    public override int Size()
    {
        return base.Size();
    }
}



//ArenaBattleEnd
public class JPPacketWorldArenaBattleEndAck : JPPacket
{
    public const short g_Type = 16911;

    public int m_Score;

    public int m_Rank;

    public int m_Grade;

    public byte m_SuccessiveLast;

    public int m_SuccessiveWin;

    public int m_SuccessiveLose;

    public int m_WeeklyTotal;

    public int m_WeeklyWin;

    public int m_WeeklyRate;

    public byte m_Ban;



    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        MUtil.Write(Write, this.m_Score, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_Rank, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_Grade, iOffset);
        iOffset += 4;
        // A single byte at body offset 12 between ints, so the ints after it start at offset 13
        // with no alignment padding.
        Write[iOffset] = this.m_SuccessiveLast;
        iOffset++;
        MUtil.Write(Write, this.m_SuccessiveWin, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_SuccessiveLose, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_WeeklyTotal, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_WeeklyWin, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_WeeklyRate, iOffset);
        iOffset += 4;
        // The last field, at body offset 33.
        Write[iOffset] = this.m_Ban;
        iOffset++;
        return iOffset;
    }



    //Set
    public void Set(JPPacketWorldArenaBattleEndAck pIn)
    {
        base.Set(pIn);
        this.m_Score = pIn.m_Score;
        this.m_Rank = pIn.m_Rank;
        this.m_Grade = pIn.m_Grade;
        this.m_SuccessiveLast = pIn.m_SuccessiveLast;
        this.m_SuccessiveWin = pIn.m_SuccessiveWin;
        this.m_SuccessiveLose = pIn.m_SuccessiveLose;
        this.m_WeeklyTotal = pIn.m_WeeklyTotal;
        this.m_WeeklyWin = pIn.m_WeeklyWin;
        this.m_WeeklyRate = pIn.m_WeeklyRate;
        this.m_Ban = pIn.m_Ban;
    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);
        this.m_Score = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_Rank = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_Grade = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        // Read takes this byte straight from the buffer, mirroring Write, so the 1-byte fields
        // must stay in the same slots on both sides.
        this.m_SuccessiveLast = Read[iOffset];
        iOffset++;
        this.m_SuccessiveWin = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_SuccessiveLose = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_WeeklyTotal = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_WeeklyWin = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_WeeklyRate = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_Ban = Read[iOffset];
        iOffset++;
        return iOffset;


    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        // 4+4+4+1+4+4+4+4+4+1 = 34 bytes, listed in the same order as the fields in Write.
        size += 4;
        size += 4;
        size += 4;
        size += 1;
        size += 4;
        size += 4;
        size += 4;
        size += 4;
        size += 4;
        size += 1;
        return size;
    }


}
