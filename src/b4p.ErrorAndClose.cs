/*
 * Reports runtime errors to the user and shuts the program down, using the shared control and
 * stream tables and the quit flag. ShowError pauses enabled timers while the user decides.
 * CloseProgram releases streams, forms, timers and disposable controls.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dbasic
{
public partial class b4p {
	/// <summary>
	/// Returns true when the caller should stop, either because quitting is already under way or
	/// because the user answered No.
	/// </summary>
	public bool ShowError(Exception ex, string subName) {
		Cursor.Current = Cursors.Default;
		if (quitFlag) return true;
		//disable timers
		ArrayList timers = new ArrayList();
		foreach (System.Collections.DictionaryEntry pair in htControls) {
			object obj = pair.Value;
			if (obj is Timer) {
				if (((Timer)obj).Enabled) {
					((Timer)obj).Enabled = false;
					timers.Add(obj);
				}
			}
		}
		if (System.Windows.Forms.MessageBox.Show(
		"An error occurred on sub "+subName+".\r\n\r\n"+ex.Message+"\r\nContinue?",
		"Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
		MessageBoxDefaultButton.Button1) == DialogResult.No) {
			quitFlag = true;
			if (mainForm != null)
				mainForm.Close();
			// The paused timers are left disabled because the program is ending.
			return true;
		}
		foreach (Timer tempTimer in timers) {
			tempTimer.Enabled = true;
		}
		return false;
	}

	public void CloseProgram() {
		quitFlag = true;
		shownForm = null;
		if (CEnhancedObject.htObjectNames != null) CEnhancedObject.htObjectNames.Clear();
		foreach (System.Collections.DictionaryEntry pair in htStreams) {
			((IStream) pair.Value).Close();
		}
		htStreams.Clear();
		foreach (System.Collections.DictionaryEntry pair in htControls) {
			object obj = pair.Value;
			// Forms other than the main form are closed here. If the main form is an entry in the
			// table, it still reaches the disposal step below.
			if (obj is EnhancedControls.CEnhancedForm && obj != mainForm)
				((EnhancedControls.CEnhancedForm) obj).Close();
			else if (obj is Timer) {
				((Timer)obj).Enabled = false;
			}
			// Disposal errors are swallowed so that one failing control does not stop cleanup of
			// the rest.
			try {
				if(obj != null && obj is IDisposable)((IDisposable)obj).Dispose();
			}
			catch {}
		}
		htControls.Clear();
		GC.Collect();
		Cursor.Current = Cursors.Default;
	}

}
}
