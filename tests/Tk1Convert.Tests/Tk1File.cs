using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Tk1Convert.Tests
{
//writes a .tk1 file as the WBT-201 tools do: a 1024 byte header, 16 bytes a point, 24 bytes a track after the points
public class Tk1File {
	private List<byte> points = new List<byte>();
	private int tracks;

	public Tk1File Point(DateTime utc, double latitude, double longitude, int altitude, int flags = 0) {
		// Bit zero of flags starts a track, and the count of such points goes into the header.
		if ((flags & 1) == 1) tracks++;
		// Bits from 26 up hold the year minus 2000, then month at 22, day at 17, hour at 12,
		// minute at 6, and second at 0.
		uint time = (uint) ((utc.Year - 2000) << 26 | utc.Month << 22 | utc.Day << 17 | utc.Hour << 12 | utc.Minute << 6 | utc.Second);
		// Each point is 16 bytes: 2 flags, 4 time, 4 latitude, 4 longitude and 2 altitude, in the
		// machine's byte order.
		points.AddRange(BitConverter.GetBytes((ushort) flags));
		points.AddRange(BitConverter.GetBytes(time));
		// Degrees are scaled by 10^7, so 48.1234567 becomes 481234567.
		points.AddRange(BitConverter.GetBytes((int) Math.Round(latitude * 10000000)));
		points.AddRange(BitConverter.GetBytes((int) Math.Round(longitude * 10000000)));
		// As a ushort, a negative altitude or one above 65535 wraps.
		points.AddRange(BitConverter.GetBytes((ushort) altitude));
		return this;
	}

	//a track of count points, one second apart, each a little further north-east and higher
	public Tk1File Track(DateTime start, int count) {
		for (int i = 0; i < count; i++)
			Point(start.AddSeconds(i), 48.1234567 + i * 0.0001, 11.5678901 + i * 0.0001, 500 + i, i == 0 ? 1 : 0);
		return this;
	}

	public string Write(string name) {
		byte[] header = new byte[1024];
		// This is the date shown in _label02, with the track count at offset 144.
		Encoding.ASCII.GetBytes("2007-06-15 10:20:30").CopyTo(header, 120);
		BitConverter.GetBytes((ushort) tracks).CopyTo(header, 144);
		string path = Path.Combine(Path.GetTempPath(), name);
		using (FileStream file = File.Create(path)) {
			file.Write(header, 0, header.Length);
			file.Write(points.ToArray(), 0, points.Count);
			// Track records are zero-filled.
			file.Write(new byte[24 * tracks], 0, 24 * tracks);
		}
		return path;
	}
}
}
