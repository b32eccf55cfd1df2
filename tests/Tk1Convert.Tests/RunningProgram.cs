using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dbasic;
using Dbasic.EnhancedControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tk1Convert.Tests
{
//Tk1Convert started as its Main starts it, on a thread of its own, with its forms run there
public sealed class RunningProgram : IDisposable {
	public readonly Thread Thread;
	public readonly b4p Program;
	public readonly CEnhancedForm MainForm;

	public RunningProgram() {
		// Main is private and is called by reflection with an empty argument array.
		Thread = new Thread(() => typeof(b4p).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] }));
		// Windows Forms and the common file dialog need an STA thread.
		Thread.SetApartmentState(ApartmentState.STA);
		Thread.Start();
		// There is no timeout, so this waits for as long as no visible program form appears.
		while (MainForm == null) {
			Thread.Sleep(50);
			MainForm = Application.OpenForms.OfType<CEnhancedForm>().FirstOrDefault(form => form.Visible);
		}
		// This reads the private field named "b4p", so renaming that field breaks every test.
		Program = (b4p) typeof(CEnhancedForm).GetField("b4p", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MainForm);
		// The empty Invoke returns only once the UI thread pumps messages, i.e. inside
		// Application.Run.
		Invoke(() => { });
		// Removes output left by earlier runs, whose names start with the year, e.g.
		// 20070615100000.gpx.
		foreach (string file in Directory.GetFiles(Program.b4pdir, "2*.*")) File.Delete(file);
	}

	public T Control<T>(string name) {
		return (T) Program.htControls[name];
	}

	public string Text(string labelName) {
		return Control<Label>(labelName).Text;
	}

	public void Invoke(Action action) {
		MainForm.Invoke(action);
	}

	public void Click(string name) {
		Invoke(() => {
			object control = Program.htControls[name];
			if (control is MenuItem) ((MenuItem) control).PerformClick();
			else ((Button) control).PerformClick();
		});
	}

	//answers the next window of that title that is not the program's own, once the UI thread waits on it
	public void Answer(string title, Action<Form> answer) {
		// This is a Forms timer created on the UI thread, so it still ticks while a modal box or
		// dialog pumps messages there.
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 200;
		timer.Tick += (sender, e) => {
			// Program forms are excluded so one with the same title is never answered.
			Form window = Application.OpenForms.Cast<Form>().FirstOrDefault(form => !(form is CEnhancedForm) && form.Visible && form.Text == title);
			if (window == null) return;
			timer.Stop();
			answer(window);
		};
		timer.Start();
	}

	public static T Find<T>(Control parent, Func<T, bool> match) where T : Control {
		foreach (Control child in parent.Controls) {
			if (child is T && match((T) child)) return (T) child;
			T found = Find(child, match);
			if (found != null) return found;
		}
		return null;
	}

	//File > Open, with the path typed into the file dialog, or the dialog cancelled
	public void Open(string path) {
		Invoke(() => {
			Answer("Open", dialog => {
				if (path == null) dialog.CancelButton.PerformClick();
				else {
					// The editable combo holds the file name. The type filter is a DropDownList.
					Find<ComboBox>(dialog, box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
					((Button) dialog.AcceptButton).PerformClick();
				}
			});
			((MenuItem) Program.htControls["_open"]).PerformClick();
		});
	}

	//File > Setup, the choices made and Return clicked
	public void Setup(int format, bool sound, bool nmeaChecksum) {
		Click("_setup");
		Invoke(() => {
			// The controls belong to the program's thread, so they are set through Invoke.
			Control<ListBox>("_outformatlistbox").SelectedIndex = format;
			Control<CheckBox>("_checkboxsound").Checked = sound;
			Control<CheckBox>("_checkboxnmeachks").Checked = nmeaChecksum;
		});
		Click("_setupformreturn");
	}

	//a file the program wrote in its folder
	public string[] Output(string fileName) {
		return File.ReadAllLines(Path.Combine(Program.b4pdir, fileName));
	}

	public void Dispose() {
		// Clicking is skipped once the program has ended. Join bounds the wait to 10 seconds.
		if (Thread.IsAlive) Click("_quit");
		Thread.Join(10000);
	}
}
}
