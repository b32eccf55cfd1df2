// Stand-in for Basic4ppc's BinaryFile library, which is not to be had: only the members
// that Tk1Convert calls, written from its calls.
using System.IO;
using System.Text;

namespace BinaryFile
{
public class BinaryFile {
	private Stream stream;
	private Encoding encoding;

	public BinaryFile(Stream stream, bool ascii) {
		this.stream = stream;
		encoding = ascii ? Encoding.ASCII : Encoding.UTF8;
	}

	public long Length {
		get { return stream.Length; }
	}

	//reads up to count bytes into the start of the buffer, returns how many were read
	public int ReadBytes(byte[] buffer, int count) {
		int read = 0;
		while (read < count) {
			int n = stream.Read(buffer, read, count - read);
			if (n == 0) break;
			read += n;
		}
		return read;
	}

	public string BytesToString(byte[] data, int index, int count) {
		return encoding.GetString(data, index, count);
	}
}
}
