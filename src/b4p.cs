/*
 * Starts the program. Main builds a b4p, and its constructor sets the date and time formats and
 * the program directory. It then runs initialize, _globals and _app_start in that order and enters
 * the message loop on shownForm. Any startup exception is shown in a message box.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dbasic
{
public partial class b4p {
	public System.Collections.CaseInsensitiveComparer caseNotCompare;
	public System.Collections.Comparer caseCompare;
	public CCompareNumbers numbersCompare;
	private Other Other;
	public string dateFormat;
	public string timeFormat;
	public string b4pdir;
	private string[] var_args;
	private string cPPC;
	public System.Threading.Thread tdRunning;
	private static void Main(string[] args) {
		new b4p(args);
	}

	public b4p(string[] args) {
		try {
			var_args = args;
			CEnhancedObject = new Dbasic.EnhancedControls.CEnhancedObject(this);
			this.Other = new Other(this);
			dateFormat = "MM/dd/yyyy";
			timeFormat = "HH:mm";
			tdRunning = System.Threading.Thread.CurrentThread;
			b4pdir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
			cPPC = "true";
			// A directory starting with file:\ loses 6 characters, otherwise 5 for file:. cPPC
			// becomes false only for such a path on a platform other than Windows CE.
			if (b4pdir.StartsWith("file:")) {
				b4pdir = b4pdir.Remove(0, b4pdir.StartsWith("file:\\") ? 6 : 5);
				if (System.Environment.OSVersion.Platform != System.PlatformID.WinCE) cPPC = "false";
			}
			initialize();
			_globals();
			_app_start();
			// If startup assigned no form to shownForm, no message loop starts and the constructor
			// simply returns.
			if (shownForm != null) System.Windows.Forms.Application.Run(shownForm);
		} catch (Exception e) {
			System.Windows.Forms.MessageBox.Show("Error loading program.\n" + e.Message, "Basic4ppc",
			System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
			System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}
	
	private void AddRuntimeEvent(string name,string eventName,string subName) {
		// Controls implementing IEnhancedControl register the event themselves. Any other object
		// is passed to CEnhancedObject together with its name.
		if (htControls[name] is IEnhancedControl)
			((IEnhancedControl) htControls[name]).AddRunTimeEvent(eventName,subName);
		else CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
	}

	public bool CompareEqual(string rSide, string lSide) {
		// An empty string and "0" count as equal, so CompareEqual("0", "") is true. Every other
		// pair uses exact string equality.
		if ( ((lSide=="") && (rSide=="0")) || ((lSide=="0") && (rSide=="")) ) return true;
			return (lSide==rSide);
	}	

}
}
