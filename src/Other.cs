/*
 * Declares the small interfaces that controls and streams share, thin file stream subclasses, and
 * Other, which plays wave files and loads pictures from the program's folder.
 */
using System.Drawing;
using System.IO;
using System.Media;
using System.Text;

namespace Dbasic
{
public interface IEnhancedControl {
	void AddRunTimeEvent(string eventName, string subName);
}

public interface IStream {
	void Close();
}

public class CStreamRandom : FileStream, IStream {
	public CStreamRandom(string path, FileMode mode, FileAccess access) : base(path, mode, access) {
	}
}

public class CStreamWriter : StreamWriter, IStream {
	public CStreamWriter(string path, bool append, Encoding encoding) : base(path, append, encoding) {
	}
}

//the type of b4p.numbersCompare; the program sorts nothing
public class CCompareNumbers {
}

public class Other {
	private b4p b4p;

	public Other(b4p b4p) {
		this.b4p = b4p;
	}

	public void Sound(string wavFile) {
		// Play returns at once and the sound plays in the background.
		new SoundPlayer(wavFile).Play();
	}

	//a picture that ships beside the program
	public Bitmap GetBitmapFromString(string name) {
		// A rooted name replaces b4pdir, because Path.Combine keeps the second path when it is
		// rooted.
		return new Bitmap(Path.Combine(b4p.b4pdir, name));
	}
}
}
