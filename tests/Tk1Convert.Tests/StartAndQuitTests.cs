/*
 * Tests of the main window at start, the Quit path, and joining a sub to an event at run time,
 * each run against a freshly started program.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dbasic;
using Xunit;

namespace Tk1Convert.Tests
{
public class StartAndQuitTests {
	[Fact]
	public void StartShowsTheMainWindowWithItsMenusAndAnEmptyStatus() {
		using (RunningProgram program = new RunningProgram()) {
			Assert.Equal("Tk1Convert V0.10", program.MainForm.Text);
			Menu.MenuItemCollection menus = program.MainForm.Menu.MenuItems;
			Assert.Equal(new[] { "File", "Help" }, menus.Cast<MenuItem>().Select(menu => menu.Text));
			Assert.Equal(new[] { "Open", "Setup", "Quit" }, menus[0].MenuItems.Cast<MenuItem>().Select(menu => menu.Text));
			Assert.Equal(new[] { "About" }, menus[1].MenuItems.Cast<MenuItem>().Select(menu => menu.Text));
			// The sixteen status labels start empty; only _label99 shows the version.
			for (int i = 1; i <= 16; i++) Assert.Equal("", program.Text("_label" + i.ToString("D2")));
			Assert.Equal(" V0.10", program.Text("_label99"));
			// Each control must fit inside the client area, which show restores after the menu bar
			// is added.
			foreach (Control control in program.MainForm.Controls)
				Assert.True(program.MainForm.ClientRectangle.Contains(control.Bounds), control.Text);
		}
	}

	[Fact]
	public void QuitEndsTheProgramThroughCloseProgram() {
		using (RunningProgram program = new RunningProgram()) {
			program.Click("_quit");
			Assert.True(program.Thread.Join(10000));
			// Quit goes through CloseProgram, which sets quitFlag and empties htControls.
			Assert.True(program.Program.quitFlag);
			Assert.Empty(program.Program.htControls);
		}
	}

	[Fact]
	public void ASubIsJoinedToAnEventWithDerivedArguments() {
		using (RunningProgram program = new RunningProgram()) {
			int calls = 0;
			program.Invoke(() => {
				program.Program.htSubs["_mainform_mousedown"] = new b4p.del0(() => { calls++; return ""; });
				program.MainForm.AddRunTimeEvent("MouseDown", "_mainform_mousedown");
				// OnMouseDown raises MouseDown with a MouseEventHandler, which shows that the
				// handler bound to Raise accepts derived arguments.
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(program.MainForm, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
			});
			Assert.Equal(1, calls);
		}
	}
}
}
