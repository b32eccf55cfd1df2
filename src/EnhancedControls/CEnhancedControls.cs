/*
 * Windows Forms subclasses that the program's b4p instance creates, each holding that instance and
 * a name the program gives it. Controls that implement IEnhancedControl pass event wiring to the
 * shared CEnhancedObject. CEnhancedObject uses reflection to join each public event to a sub in
 * b4p.htSubs through an EventTarget, which records the control's name in b4p.sender before it
 * calls the sub. Forms track which form is the main one and which was shown last. Closing a form
 * other than the main one only hides it, while closing the main form ends the program. Menus
 * attach by name to a form's menu bar or to another menu.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
public class CEnhancedObject {
	private b4p b4p;
	public Hashtable htObjectNames = new Hashtable();

	public CEnhancedObject(b4p b4p) {
		this.b4p = b4p;
	}

	//joins every event of the control that has a sub named <name>_<event>
	public void AddEvents(IEnhancedControl control, string name) {
		// GetEvents also returns inherited public events. Each sub name is the control name, an
		// underscore and the event name lower-cased with b4p.cul, so a menu "_open" and its Click
		// event give "_open_click".
		foreach (EventInfo eventInfo in control.GetType().GetEvents()) {
			string subName = name + "_" + eventInfo.Name.ToLower(b4p.cul);
			// Events without a matching sub are left unjoined, so a control with no subs gets no
			// handlers.
			if (b4p.htSubs.Contains(subName)) control.AddRunTimeEvent(eventInfo.Name, subName);
		}
	}

	public void AddRunTimeEvent(object obj, string name, string eventName, string subName) {
		// IgnoreCase lets a caller pass "mousedown" as well as "MouseDown".
		EventInfo eventInfo = obj.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		// The sub is taken from htSubs once, here, so replacing the htSubs entry later does not
		// change an event that is already joined.
		EventTarget target = new EventTarget(b4p, name, (b4p.del0) b4p.htSubs[subName]);
		// Raise takes (object, EventArgs), so by delegate contravariance it can be bound to any
		// handler type whose second parameter derives from EventArgs, such as MouseEventHandler.
		eventInfo.AddEventHandler(obj, Delegate.CreateDelegate(eventInfo.EventHandlerType, target, typeof(EventTarget).GetMethod("Raise")));
	}

	private class EventTarget {
		private b4p b4p;
		private string name;
		private b4p.del0 sub;

		public EventTarget(b4p b4p, string name, b4p.del0 sub) {
			this.b4p = b4p;
			this.name = name;
			this.sub = sub;
		}

		/// <summary>
		/// The sender and the event arguments are dropped because the subs take no parameters;
		/// b4p.sender is the only way a sub learns which control fired.
		/// </summary>
		public void Raise(object sender, EventArgs e) {
			// This must be set before the call so that the sub reads this control's name and not
			// the one from an earlier event.
			b4p.sender = name;
			sub();
		}
	}
}

public class CEnhancedForm : Form, IEnhancedControl {
	private b4p b4p;
	public string name;
	public Graphics graphics;
	//the client area below the menu bar that the layout fills
	private static readonly Size layoutSize = new Size(485, 510);

	public CEnhancedForm(b4p b4p) {
		this.b4p = b4p;
		ClientSize = layoutSize;
		// ClientSize is set first, so Width and Height are the outer size and the bitmap covers
		// the whole window; graphics draws into that bitmap as the form's background.
		BackgroundImage = new Bitmap(Width, Height);
		graphics = Graphics.FromImage(BackgroundImage);
	}

	public void AddEvents() {
		b4p.CEnhancedObject.AddEvents(this, name);
	}

	public void AddRunTimeEvent(string eventName, string subName) {
		b4p.CEnhancedObject.AddRunTimeEvent(this, name, eventName, subName);
	}

	public void show() {
		// Only the first form shown becomes mainForm; later calls leave it unchanged, and only
		// that form ends the program when it closes.
		if (b4p.mainForm == null) b4p.mainForm = this;
		b4p.shownForm = this;
		//again, as Mono takes the menu bar added since out of the client area
		ClientSize = layoutSize;
		Show();
		BringToFront();
	}

	//under X the controls shown or hidden just before are painted once their windows are there
	public override void Refresh() {
		Application.DoEvents();
		base.Refresh();
	}

	public void close() {
		Close();
	}

	//the setup and about forms are only hidden, to be shown again
	protected override void OnFormClosing(FormClosingEventArgs e) {
		// The main form, or any form once quitFlag is set, closes normally; e.Cancel is set before
		// the base call so that FormClosing handlers see the cancellation.
		if (this != b4p.mainForm && !b4p.quitFlag) {
			e.Cancel = true;
			Hide();
		}
		base.OnFormClosing(e);
	}

	protected override void OnFormClosed(FormClosedEventArgs e) {
		base.OnFormClosed(e);
		// The base call comes first, so Closed handlers run before CloseProgram.
		if (this == b4p.mainForm) b4p.CloseProgram();
	}
}

public class CEnhancedLabel : Label {
	private b4p b4p;
	public string name;

	public CEnhancedLabel(b4p b4p) {
		this.b4p = b4p;
	}
}

public class CEnhancedButton : Button, IEnhancedControl {
	private b4p b4p;
	public string name;

	public CEnhancedButton(b4p b4p) {
		this.b4p = b4p;
	}

	public void AddEvents() {
		b4p.CEnhancedObject.AddEvents(this, name);
	}

	public void AddRunTimeEvent(string eventName, string subName) {
		b4p.CEnhancedObject.AddRunTimeEvent(this, name, eventName, subName);
	}
}

public class CEnhancedCheckBox : CheckBox, IEnhancedControl {
	private b4p b4p;
	public string name;

	public CEnhancedCheckBox(b4p b4p) {
		this.b4p = b4p;
	}

	public void AddEvents() {
		b4p.CEnhancedObject.AddEvents(this, name);
	}

	public void AddRunTimeEvent(string eventName, string subName) {
		b4p.CEnhancedObject.AddRunTimeEvent(this, name, eventName, subName);
	}
}

public class CEnhancedListBox : ListBox, IEnhancedControl {
	private b4p b4p;
	public string name;

	public CEnhancedListBox(b4p b4p) {
		this.b4p = b4p;
	}

	public void AddEvents() {
		b4p.CEnhancedObject.AddEvents(this, name);
	}

	public void AddRunTimeEvent(string eventName, string subName) {
		b4p.CEnhancedObject.AddRunTimeEvent(this, name, eventName, subName);
	}
}

public class CEnhancedImage : PictureBox, IEnhancedControl {
	private b4p b4p;
	public string name;

	public CEnhancedImage(b4p b4p) {
		this.b4p = b4p;
	}

	//"cCenterImage" and the like name a PictureBoxSizeMode
	public string MyImageMode {
		// Substring(1) drops the leading letter, turning "cCenterImage" into CenterImage;
		// Enum.Parse is case-sensitive here and throws ArgumentException on an unknown name.
		set { SizeMode = (PictureBoxSizeMode) Enum.Parse(typeof(PictureBoxSizeMode), value.Substring(1)); }
	}

	public Image MyBitmap {
		set { Image = value; }
	}

	public void AddEvents() {
		b4p.CEnhancedObject.AddEvents(this, name);
	}

	public void AddRunTimeEvent(string eventName, string subName) {
		b4p.CEnhancedObject.AddRunTimeEvent(this, name, eventName, subName);
	}
}

public class CEnhancedMenu : MenuItem, IEnhancedControl {
	private b4p b4p;
	public string name;

	public CEnhancedMenu(b4p b4p) {
		this.b4p = b4p;
	}

	//on a form's menu bar, or an item of another menu
	public void AddToObject(string parentName) {
		// The parent must already be in htControls under that name; any parent that is not a form
		// is cast to CEnhancedMenu.
		object parent = b4p.htControls[parentName];
		if (parent is CEnhancedForm) {
			CEnhancedForm form = (CEnhancedForm) parent;
			// The menu bar is created for the first top-level menu, and later ones are appended in
			// order of adding, which gives File before Help.
			if (form.Menu == null) form.Menu = new MainMenu();
			form.Menu.MenuItems.Add(this);
		}
		else ((CEnhancedMenu) parent).MenuItems.Add(this);
	}

	public void AddEvents() {
		b4p.CEnhancedObject.AddEvents(this, name);
	}

	public void AddRunTimeEvent(string eventName, string subName) {
		b4p.CEnhancedObject.AddRunTimeEvent(this, name, eventName, subName);
	}
}
}
