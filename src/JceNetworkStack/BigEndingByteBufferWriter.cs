/*
 * Writes integers to a stream in big-endian order, one byte at a time through a BinaryWriter, so
 * the output matches what BigEndingByteBufferReader reads back. Seek moves the write position so
 * earlier bytes can be rewritten in place. Close closes the writer together with its stream.
 */
using System.Text;
using System.IO;

namespace JceNetworkStack
{
public class BigEndingByteBufferWriter
{
	private BinaryWriter mWriter;
	
	public BigEndingByteBufferWriter(Stream output)
	{
		mWriter = new BinaryWriter(output);
	}
	
	public BigEndingByteBufferWriter(Stream output,System.Text.Encoding encoding)
	{
		mWriter = new BinaryWriter(output,encoding);
	}


	public void WriteLong(long va)
	{
		WriteByte((byte)(va >> 56 & 0xff));
		WriteByte((byte)(va >> 48 & 0xff));
		WriteByte((byte)(va >> 40 & 0xff));
		WriteByte((byte)(va >> 32 & 0xff));
		
		WriteByte((byte)(va >> 24 & 0xff)) ;
		WriteByte((byte)(va >> 16 & 0xff));
		WriteByte((byte)(va >> 8 & 0xff));
		WriteByte((byte)(va >> 0 & 0xff));
		
	}
	
	public void WriteInt(int va)
	{
		// Shift binds tighter than &, so each byte is (va >> n) & 0xff; WriteInt(258) emits 00 00
		// 01 02, and WriteInt(-1) emits four FF bytes.
		WriteByte((byte)(va >> 24 & 0xff)) ;
		WriteByte((byte)(va >> 16 & 0xff));
		WriteByte((byte)(va >> 8 & 0xff));
		WriteByte((byte)(va >> 0 & 0xff));
	}
	
	public void WriteShort(short va)
	{
		WriteByte((byte)(va >> 8 & 0xff));
		WriteByte((byte)(va >> 0 & 0xff));
		
	}
	
	public void WriteByte(byte va)
	{
		mWriter.Write(va);
	}
	
	public void Write(byte[] vas)
	{
		mWriter.Write(vas);
	}
	
	public void Seek(int offset,SeekOrigin origin)
	{
		mWriter.Seek(offset,origin);
	}

	public void Close()
	{
		mWriter.Close();
	}
	
	public virtual void Write(byte[] buffer, int index, int count)
	{
		mWriter.Write(buffer,index,count);
	}
}
}
