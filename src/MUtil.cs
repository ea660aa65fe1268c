using System;
using System.Text;

/// <summary>
/// Byte helpers of the packet classes: little-endian integers and fixed-width UTF-8 strings.
/// A string field always takes its full width; the text is zero-filled behind and cut so that at
/// least one terminating NUL remains.
/// </summary>
public static class MUtil
{
	public static void Write ( byte[] Buffer, short Value, int iOffset )
	{
		Buffer[iOffset]		= (byte)Value;
		Buffer[iOffset + 1]	= (byte)(Value >> 8);
	}

	public static void Write ( byte[] Buffer, int Value, int iOffset )
	{
		for ( int i = 0; i < 4; ++i )
			Buffer[iOffset + i] = (byte)(Value >> (8 * i));
	}

	public static void Write ( byte[] Buffer, long Value, int iOffset )
	{
		for ( int i = 0; i < 8; ++i )
			Buffer[iOffset + i] = (byte)(Value >> (8 * i));
	}

	public static void WriteString ( byte[] Buffer, string Value, int iOffset, int iWidth )
	{
		Array.Clear( Buffer, iOffset, iWidth );
		if ( string.IsNullOrEmpty( Value ) || iWidth <= 1 )
			return;

		byte[] Bytes = Encoding.UTF8.GetBytes( Value );
		int iLength = Math.Min( Bytes.Length, iWidth - 1 );
		// do not cut a multi-byte character in half
		if ( iLength < Bytes.Length )
		{
			while ( iLength > 0 && (Bytes[iLength] & 0xC0) == 0x80 )
				--iLength;
		}
		Array.Copy( Bytes, 0, Buffer, iOffset, iLength );
	}

	public static string ReadString ( byte[] Buffer, int iOffset, int iWidth )
	{
		int iLength = 0;
		while ( iLength < iWidth && iOffset + iLength < Buffer.Length && Buffer[iOffset + iLength] != 0 )
			++iLength;

		return Encoding.UTF8.GetString( Buffer, iOffset, iLength );
	}
}
