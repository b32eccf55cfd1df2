/*
 * Declares the state shared across the b4p class: the main and shown forms, the quit flag that
 * ShowError checks, and name-keyed tables of subs, controls and streams that CloseProgram empties.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dbasic
{
public partial class b4p {
	public Dbasic.EnhancedControls.CEnhancedForm mainForm = null;
	public Dbasic.EnhancedControls.CEnhancedForm shownForm = null;
	public Color transColor = Color.Violet;
	public SolidBrush foreBrush = new SolidBrush(Color.Violet);
	public Dbasic.EnhancedControls.CEnhancedObject CEnhancedObject = null;
	public bool quitFlag = false;
	public Hashtable htSubs = new Hashtable();
	public Hashtable htControls = new Hashtable();
	public System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
	public string sender = "";
	public Hashtable htStreams = new Hashtable();
}
}
