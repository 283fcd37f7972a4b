/*
 * Reads big-endian integers from a stream by fetching single bytes through the wrapped
 * BinaryReader and shifting them into place, most significant first, whatever the machine's byte
 * order. It pairs with BigEndingByteBufferWriter, which writes the same layout.
 */
using UnityEngine;
using System.IO;

namespace JceNetworkStack
{
public class BigEndingByteBufferReader
{
	public BinaryReader mBinaryReader;
	
	public BigEndingByteBufferReader(Stream output)
	{
		mBinaryReader = new BinaryReader(output);
	}


	public BigEndingByteBufferReader(Stream output,System.Text.Encoding encoding)
	{
		mBinaryReader = new BinaryReader(output,encoding);
	}


	public long ReadLong()
	{
		long va = 0;
		va |= ((long)ReadByte() << 56);
		va |= ((long)ReadByte() << 48);
		va |= ((long)ReadByte() << 40);
		va |= ((long)ReadByte() << 32);
		
		va |= ((long)ReadByte() << 24);
		va |= ((long)ReadByte() << 16);
		va |= ((long)ReadByte() << 8);
		va |= ((long)ReadByte() << 0);
		
		return va;
	}
	
	public int ReadInt()
	{
		int va = 0;
		// Bytes 00 00 01 02 give (1 << 8) | 2 = 258; a first byte of 0x80 or more lands in the
		// sign bit and makes the result negative.
		va |= (ReadByte() << 24) ;
		va |= (ReadByte() << 16);
		va |= (ReadByte() << 8);
		va |= (ReadByte() << 0);
		return va;
	}

	public short ReadShort()
	{
		short va = 0;
		va |=  (short)(ReadByte() << 8);
		va |=  (short)(ReadByte() << 0);
		return va;
	}

	public byte ReadByte()
	{
		return mBinaryReader.ReadByte();
    }

    public virtual byte[] ReadBytes(int count)
    {
        return mBinaryReader.ReadBytes(count);
    }
}
}
