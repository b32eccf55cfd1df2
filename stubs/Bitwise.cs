// Stand-in for Basic4ppc's Bitwise library, which is not to be had: only the members
// that Tk1Convert calls, written from its calls.
namespace Bitwise
{
public class Bitwise {
	public uint AND(uint value1, uint value2) {
		return value1 & value2;
	}

	public uint XOR(uint value1, uint value2) {
		return value1 ^ value2;
	}

	public uint ShiftLeft(uint value, int bits) {
		return value << bits;
	}

	public uint ShiftRight(uint value, int bits) {
		return value >> bits;
	}

	//upper-case hex of at least two digits, as an NMEA checksum needs
	public string DecToHex(int value) {
		return value.ToString("X2");
	}
}
}
