using System.Linq;
using System.Windows.Forms;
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
			for (int i = 1; i <= 16; i++) Assert.Equal("", program.Text("_label" + i.ToString("D2")));
			Assert.Equal(" V0.10", program.Text("_label99"));
			foreach (Control control in program.MainForm.Controls)
				Assert.True(program.MainForm.ClientRectangle.Contains(control.Bounds), control.Text);
		}
	}

	[Fact]
	public void QuitEndsTheProgramThroughCloseProgram() {
		using (RunningProgram program = new RunningProgram()) {
			program.Click("_quit");
			Assert.True(program.Thread.Join(10000));
			Assert.True(program.Program.quitFlag);
			Assert.Empty(program.Program.htControls);
		}
	}
}
}
