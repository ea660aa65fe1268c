/*
 * Timeline post request and its empty reply. The request carries a 4-byte feed number and four
 * text fields, each sent as a fixed 128-byte string, so its body is always 516 bytes after the
 * JPPacket header. Write, Read and Size keep the same order. The reply carries nothing beyond the
 * header.
 */
using System;

public class JPPacketTimeLineReq : JPPacket
{

    public const short g_Type = 15150;

    public int m_FeedNo;
    public string m_Object;
    public string m_Title;
    public string m_Main;
    public string m_Sub;




    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        MUtil.Write(Write, this.m_FeedNo, iOffset);
        iOffset += 4;
        // Each string takes exactly 128 bytes whatever its length, so the later fields sit at
        // fixed body offsets: m_Object at 4, m_Title at 132, m_Main at 260 and m_Sub at 388.
        MUtil.WriteString(Write, this.m_Object, iOffset, 128);
        iOffset += 128;
        MUtil.WriteString(Write, this.m_Title, iOffset, 128);
        iOffset += 128;
        MUtil.WriteString(Write, this.m_Main, iOffset, 128);
        iOffset += 128;
        MUtil.WriteString(Write, this.m_Sub, iOffset, 128);
        iOffset += 128;


        return iOffset;
    }



    //Set
    public void Set(JPPacketTimeLineReq pIn)
    {
        base.Set(pIn);
        this.m_FeedNo = pIn.m_FeedNo;
        this.m_Object = pIn.m_Object;
        this.m_Title = pIn.m_Title;
        this.m_Main = pIn.m_Main;
        this.m_Sub = pIn.m_Sub;


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);
        this.m_FeedNo = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_Object = MUtil.ReadString(Read, iOffset, 128);
        iOffset += 128;
        this.m_Title = MUtil.ReadString(Read, iOffset, 128);
        iOffset += 128;
        this.m_Main = MUtil.ReadString(Read, iOffset, 128);
        iOffset += 128;
        this.m_Sub = MUtil.ReadString(Read, iOffset, 128);
        iOffset += 128;


        return iOffset;
    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        // 4 + 4 × 128 = 516 bytes, matching the advances in Write and Read.
        size += 4;
        size += 128;
        size += 128;
        size += 128;
        size += 128;


        return size;
    }


}




public class JPPacketTimeLineAck : JPPacket
{
    public const short g_Type = 15151;




    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);


        return iOffset;
    }



    //Set
    public void Set(JPPacketTimeLineAck pIn)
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
