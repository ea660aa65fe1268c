/*
 * Holds a binary data file in memory and walks it with a cursor. SetData loads the bytes and takes
 * the first 8 as a header. The Read methods then pull fixed-size numbers, raw blocks and
 * length-prefixed strings in order, and CheckLoadComplete confirms that every byte was consumed. A
 * failed bounds check clears m_ReadSuccess, and after that every read returns defaults without
 * moving the cursor. The write side is separate: SetWrite starts an empty byte list, WriteNumber
 * appends to it, and WriteComplete turns it into the array it returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DSDataFile
{
    public string loadFileName;

    /// <summary>
    /// This list exists only after SetWrite and stays null until SetWrite is called.
    /// </summary>
    protected List<byte> byWriteTempList;

    protected byte[] byTempArray;

    /// <summary>
    /// Cursor into byTempArray; SetData sets it to 8, just past the header.
    /// </summary>
    protected int iFileOffset;

    protected int iFileSize;

    public bool bAcessSuccess;

    public bool bAccessFail;

    public bool bLoad;

    public long lHeader;

    public bool bServerSameFile;

    /// <summary>
    /// Once a read runs past iFileSize this stays false until the next SetData.
    /// </summary>
    public bool m_ReadSuccess = true;

    public DSDataFile()
    {
    }

    public void ReadFile(string strFile)
    {
        this.loadFileName = strFile;
        // Only records the name and passes this instance to DataManager.AccessDSFile; nothing is
        // read here.
        DataManager.Instance().AccessDSFile(strFile, this);
    }

    public void SetData(byte[] bytes)
    {
        this.m_ReadSuccess = true;
        this.iFileSize = bytes.Length;
        this.bAcessSuccess = true;
        // Copies the bytes, so later changes to the caller's array do not reach this buffer.
        this.byTempArray = new byte[this.iFileSize];
        for (int i = 0; i < this.iFileSize; i++)
        {
            this.byTempArray[i] = bytes[i];
        }
        // The first 8 bytes are read as an Int64 header in machine byte order; input shorter than
        // 8 bytes makes BitConverter throw.
        this.lHeader = BitConverter.ToInt64(this.byTempArray, 0);
        this.iFileOffset = 8;
        this.bServerSameFile = true;
        this.bAcessSuccess = true;
    }

    public void ReadBinary(out byte[] result, int length)
    {
        result = new byte[length];
        // result is allocated first, so the caller always gets a zero-filled array of the
        // requested length, even after a failure.
        if (!this.m_ReadSuccess)
        {
            return;
        }
        // Example: with size 20, offset 12 and length 10, the sum is 22 > 20, so the read fails
        // and the offset stays at 12.
        if (this.iFileOffset + length > this.iFileSize)
        {
            this.m_ReadSuccess = false;
            return;
        }
        Buffer.BlockCopy(this.byTempArray, this.iFileOffset, result, 0, length);
        this.iFileOffset += length;
    }

    public void ReadNumber(out int iResult)
    {
        iResult = 0;
        if (!this.m_ReadSuccess)
        {
            return;
        }
        if (this.iFileOffset + 4 > this.iFileSize)
        {
            this.m_ReadSuccess = false;
            return;
        }
        iResult = BitConverter.ToInt32(this.byTempArray, this.iFileOffset);
        this.iFileOffset += 4;
    }

    public void ReadNumber(out long iResult)
    {
        iResult = 0;
        if (!this.m_ReadSuccess)
        {
            return;
        }
        if (this.iFileOffset + 8 > this.iFileSize)
        {
            this.m_ReadSuccess = false;
            return;
        }
        iResult = BitConverter.ToInt64(this.byTempArray, this.iFileOffset);
        this.iFileOffset += 8;
    }

    public void ReadString(out string pString)
    {
        pString = string.Empty;
        if (!this.m_ReadSuccess)
        {
            return;
        }
        if (this.iFileOffset + 2 > this.iFileSize)
        {
            this.m_ReadSuccess = false;
            return;
        }
        // A 2-byte length prefix comes before the text; a zero or negative length gives an empty
        // string with only the prefix consumed.
        short sLength = BitConverter.ToInt16(this.byTempArray, this.iFileOffset);
        this.iFileOffset += 2;
        if (sLength > 0)
        {
            if (this.iFileOffset + sLength > this.iFileSize)
            {
                this.m_ReadSuccess = false;
                return;
            }
            // new char[1] holds a single '\0', so the text is cut at NUL bytes; with
            // RemoveEmptyEntries, the bytes "ab\0\0" give "ab", and all-NUL bytes leave pString
            // empty while still consuming sLength bytes.
            string[] strArrays = Encoding.UTF8.GetString(this.byTempArray, this.iFileOffset, sLength).Split(new char[1], StringSplitOptions.RemoveEmptyEntries);
            this.iFileOffset += sLength;
            if (strArrays.Length > 0)
            {
                pString = strArrays[0];
            }
        }
    }

    public bool CheckLoadComplete()
    {
        // True only when the reads consumed exactly the whole buffer; leftover bytes, or a failed
        // read that stopped the offset short, both report failure.
        if (this.iFileSize == this.iFileOffset)
        {
            return true;
        }
        MonoBehaviour.print(string.Concat(this.loadFileName, " Read Fail"));
        return false;
    }

    public void SetWrite()
    {
        this.byWriteTempList = new List<byte>();
        this.iFileOffset = 0;
        this.iFileSize = 0;
    }

    public void WriteNumber(int iValue)
    {
        byte[] bytes = BitConverter.GetBytes(iValue);
        this.byWriteTempList.AddRange(bytes);
    }

    public void WriteNumber(long iValue)
    {
        byte[] bytes = BitConverter.GetBytes(iValue);
        this.byWriteTempList.AddRange(bytes);
    }

    public byte[] WriteComplete()
    {
        if (this.byWriteTempList == null)
        {
            return null;
        }
        // Stores the result as the current buffer and size; the written bytes carry no header and
        // the cursor stays at 0.
        this.byTempArray = this.byWriteTempList.ToArray();
        this.iFileSize = this.byTempArray.Length;
        return this.byTempArray;
    }
}
