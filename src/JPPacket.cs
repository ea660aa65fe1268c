using System;

/// <summary>
/// Base of every packet: the 8-byte header that travels in clear in front of each body
/// (size, type, error, callback id; int16 each, little-endian, in that order).
/// A subclass writes the header first with base.Write and then its own fixed-width fields.
/// </summary>
public class JPPacket
{
	// const, not static field: JCNetworkSocket reads g_Type as the first public static field of the
	// subclass, and base-class statics are not returned for the subclass.
	public const int HeaderSize = 8;

	public short	m_Size;			// whole packet in bytes, header included
	public short	m_Type;			// g_Type of the packet class
	public short	m_Error;		// result code, 0 = success
	public short	m_CallbackID;	// request id, echoed by the server in its reply

	public JPPacket () {}

	/// <summary>
	/// Writes the header at iOffset and returns the number of bytes written (callers add it to their offset).
	/// </summary>
	public virtual int Write ( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_Size, iOffset );
		MUtil.Write( Write, m_Type, iOffset + 2 );
		MUtil.Write( Write, m_Error, iOffset + 4 );
		MUtil.Write( Write, m_CallbackID, iOffset + 6 );

		return HeaderSize;
	}

	/// <summary>
	/// Reads the header at iOffset and returns the number of bytes read.
	/// </summary>
	public virtual int Read ( byte[] Read, int iOffset )
	{
		m_Size			= BitConverter.ToInt16( Read, iOffset );
		m_Type			= BitConverter.ToInt16( Read, iOffset + 2 );
		m_Error			= BitConverter.ToInt16( Read, iOffset + 4 );
		m_CallbackID	= BitConverter.ToInt16( Read, iOffset + 6 );

		return HeaderSize;
	}

	public virtual int Size ( )
	{
		return HeaderSize;
	}

	public void Set ( JPPacket pIn )
	{
		m_Size			= pIn.m_Size;
		m_Type			= pIn.m_Type;
		m_Error			= pIn.m_Error;
		m_CallbackID	= pIn.m_CallbackID;
	}
}
