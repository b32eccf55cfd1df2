/*
 * End-to-end conversion tests: each builds a .tk1 file in the temp folder, picks settings through
 * Setup, opens the file through the real file dialog, then checks the status labels and the files
 * written to b4pdir. Each output file is named by its track's first point as yyyyMMddHHmmss plus
 * the format's extension.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tk1Convert.Tests
{
public class ConversionTests {
	private static readonly DateTime Start = new DateTime(2007, 6, 15, 10, 0, 0);

	[Fact]
	public void OpenConvertsEachTrackIntoAGpxFileNamedByItsFirstPoint() {
		string path = new Tk1File().Track(Start, 3).Track(new DateTime(2009, 12, 31, 23, 59, 58), 2).Write("two.tk1");
		using (RunningProgram program = new RunningProgram()) {
			program.Open(path);
			Assert.Equal(" two.tk1", program.Text("_label01"));
			// The date shown comes from the file header written by Tk1File, not from any point.
			Assert.Equal(" Tk1-File of 2007-06-15 10:20:30", program.Text("_label02"));
			Assert.Equal(" 2 Tracks found", program.Text("_label03"));
			// 5 is the 3 points of the first track plus the 2 of the second.
			Assert.Equal(" 5 Trackspoints read", program.Text("_label04"));
			Assert.Equal(" Fileformat GPX", program.Text("_label06"));
			Assert.StartsWith(" done, conversion time ", program.Text("_label99"));
			Assert.False(program.Control<Button>("_abortbutton").Visible);
			string[] first = program.Output("20070615100000.gpx");
			Assert.Equal("<name>20070615100000</name>", first[7]);
			Assert.Equal(new[] { "<trkpt lat=\"48.123457\" lon=\"11.567890\">", "  <ele>500.000000</ele>", "  <time>2007-06-15T10:00:00z</time>",
				"  <type>Trackpoint</type>", "</trkpt>" }, first.Skip(10).Take(5));
			Assert.Equal(new[] { "  <time>2007-06-15T10:00:00z</time>", "  <time>2007-06-15T10:00:01z</time>", "  <time>2007-06-15T10:00:02z</time>" },
				first.Where(line => line.Contains("<time>")));
			Assert.Equal(new[] { "</trkseg>", "</trk>", "</gpx>" }, first.Skip(first.Length - 3));
			string[] second = program.Output("20091231235958.gpx");
			Assert.Equal(new[] { "  <time>2009-12-31T23:59:58z</time>", "  <time>2009-12-31T23:59:59z</time>" },
				second.Where(line => line.Contains("<time>")));
			// The second point lies 0.0001 further on each axis: 48.1235567 prints as 48.123557.
			Assert.Contains("<trkpt lat=\"48.123557\" lon=\"11.567990\">", second);
		}
	}

	/// <summary>
	/// Each row gives a format's list index, its expected file, and two lines that must follow one
	/// another for the first two points.
	/// </summary>
	[Theory]
	[InlineData(1, "20070615100000.gpx", "<trkpt lat=\"48.123457\" lon=\"11.567890\" />", "<trkpt lat=\"48.123557\" lon=\"11.567990\" />")]
	[InlineData(2, "20070615100000.NMEA", "$GPGGA,100000,4807.4074,N,01134.0734,E,1,,,500.0,M,,M,,*", "$GPRMC,100001,A,4807.4134,N,01134.0794,E,0.0,0.0,150607,,,A*")]
	[InlineData(3, "20070615100000.tk", "48.1234567,11.5678901", "48.1235567,11.5679901")]
	[InlineData(4, "20070615100000.pwtrk", "48.12345670,11.56789010,500.00000000,100000.000 15062007,\"\",0,,1,,,", "48.12355670,11.56799010,501.00000000,100001.000 15062007,\"\",0,,1,,,")]
	public void EachOutputFormatWritesItsLines(int format, string fileName, string firstLine, string secondLine) {
		string path = new Tk1File().Track(Start, 2).Write("one.tk1");
		using (RunningProgram program = new RunningProgram()) {
			program.Setup(format, false, false);
			program.Open(path);
			Assert.Equal(" 1 Track found", program.Text("_label03"));
			string[] lines = program.Output(fileName);
			Assert.Equal(secondLine, lines[Array.IndexOf(lines, firstLine) + 1]);
		}
	}

	[Fact]
	public void NmeaWithChecksumEndsEachSentenceInTheXorOfItsCharacters() {
		// A single point at 8.05, 100.025: 0.05 × 60 = 3 gives 0803.0000, and 0.025 × 60 = 1.5
		// gives 10001.5000 with three degree digits.
		string path = new Tk1File().Point(Start, 8.05, 100.025, 20, 1).Write("nmea.tk1");
		using (RunningProgram program = new RunningProgram()) {
			program.Setup(2, false, true);
			program.Open(path);
			string[] lines = program.Output("20070615100000.NMEA");
			// The last two characters are the checksum, so they are cut off before the rest is
			// compared.
			Assert.Equal("$GPRMC,100000,A,0803.0000,N,10001.5000,E,0.0,0.0,150607,,,A*", lines[0].Substring(0, lines[0].Length - 2));
			foreach (string line in lines) {
				string sentence = line.Substring(1, line.IndexOf('*') - 1);
				// The checksum is the XOR of every character between "$" and "*", written as two
				// upper-case hex digits.
				int checksum = sentence.Aggregate(0, (sum, c) => sum ^ c);
				Assert.Equal(checksum.ToString("X2"), line.Substring(line.IndexOf('*') + 1));
			}
		}
	}

	[Fact]
	public void OnlyBitZeroOfTheFlagsStartsATrack() {
		// Only 0x11 and 0x01 have bit 0 set, so the four points form two tracks of two points
		// each, starting at 10:00:00 and 11:00:00.
		string path = new Tk1File().Point(Start, 48, 11, 1, 0x11).Point(Start.AddSeconds(1), 48, 11, 1, 0x10)
			.Point(Start.AddHours(1), 48, 11, 1, 0x01).Point(Start.AddHours(1).AddSeconds(1), 48, 11, 1, 0x02).Write("flags.tk1");
		using (RunningProgram program = new RunningProgram()) {
			program.Setup(3, false, false);
			program.Open(path);
			// The tk format writes one line per point, so two lines mean two points.
			Assert.Equal(2, program.Output("20070615100000.tk").Length);
			Assert.Equal(2, program.Output("20070615110000.tk").Length);
		}
	}

	[Fact]
	public void AbortCutsTheTrackShortAndWritesNoLaterTrack() {
		string path = new Tk1File().Track(Start, 5000).Track(Start.AddHours(2), 5000).Write("large.tk1");
		using (RunningProgram program = new RunningProgram()) {
			program.Setup(3, false, false);
			program.Invoke(() => {
				// The timer ticks on the UI thread while the conversion is running; it waits until
				// the abort button is visible and then clicks it just once.
				Timer timer = new Timer { Interval = 300 };
				timer.Tick += (sender, e) => {
					if (!program.Control<Button>("_abortbutton").Visible) return;
					timer.Stop();
					program.Control<Button>("_abortbutton").PerformClick();
				};
				timer.Start();
			});
			program.Open(path);
			Assert.Equal(" Aborted", program.Text("_label99"));
			// Some points but not all 5000 must have been written before the abort.
			Assert.InRange(program.Output("20070615100000.tk").Length, 1, 4999);
			// The second track starts two hours later, so its file would be named 120000.
			Assert.False(File.Exists(Path.Combine(program.Program.b4pdir, "20070615120000.tk")));
		}
	}

	[Fact]
	public void CancelChangesNothingAndTheNextOpensConvert() {
		string first = new Tk1File().Track(Start, 2).Write("first.tk1");
		string second = new Tk1File().Track(Start.AddDays(1), 3).Write("second.tk1");
		using (RunningProgram program = new RunningProgram()) {
			// null cancels the dialog, and the labels keep their start values.
			program.Open(null);
			Assert.Equal("", program.Text("_label01"));
			Assert.Equal(" V0.10", program.Text("_label99"));
			program.Open(first);
			program.Open(second);
			Assert.Equal(" second.tk1", program.Text("_label01"));
			Assert.Equal(2, program.Output("20070615100000.gpx").Count(line => line.StartsWith("<trkpt")));
			Assert.Equal(3, program.Output("20070616100000.gpx").Count(line => line.StartsWith("<trkpt")));
		}
	}

	[Fact]
	public void TracksBeyondTheBufferBringTheErrorReportAndNoEndsTheProgram() {
		string path = new Tk1File().Track(Start, 131073).Write("huge.tk1");
		string message = null;
		using (RunningProgram program = new RunningProgram()) {
			// The answer is set up before Open so that it is waiting when the error box appears.
			program.Invoke(() => program.Answer("Basic4ppc", box => {
				//the message box paints its text itself: look for it among the strings it holds
				message = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(field => field.FieldType == typeof(string))
					.Select(field => (string) field.GetValue(box)).FirstOrDefault(text => text != null && text.StartsWith("An error occurred"));
				// The "No" button may carry a mnemonic ampersand; clicking it declines
				// "Continue?".
				RunningProgram.Find<Button>(box, button => button.Text == "No" || button.Text == "&No").PerformClick();
			}));
			program.Open(path);
			// Answering No must end the program, so the thread finishes.
			Assert.True(program.Thread.Join(10000));
			Assert.StartsWith("An error occurred on sub _open_click.", message);
			Assert.EndsWith("Continue?", message);
		}
	}
}
}
