using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using usb_cubby;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	// Each test ends with no window left open, and no time-out left to expire in the next one
	public abstract class UiTest : IDisposable
	{
		public void Dispose()
		{
			foreach ( Form form in Application.OpenForms.Cast<Form>().ToArray() )
			{
				if ( form is cubby && ((cubby)form).TimeoutTimer != null )
					((cubby)form).TimeoutTimer.Stop();
				form.Close();
				form.Dispose();
			}
		}
	}

	// Drives the program as a user would: starts its main window and answers its dialogs
	public static class Ui
	{
		public static readonly List<string> Shown = new List<string>();
		private static Timer answerer;

		public static string DataFolder
		{
			get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "DataFiles"); }
		}

		// A first start: no data files, and cubby's statics as a new process has them
		public static void FreshStart()
		{
			if ( Directory.Exists(DataFolder) )
				foreach ( string file in Directory.GetFiles(DataFolder) )
				{
					File.SetAttributes(file, FileAttributes.Normal);
					File.Delete(file);
				}
			Restart();
		}

		public static void Restart()
		{
			cubby.key = null;
			cubby.iv = null;
			cubby.userName = "";
			cubby.password = "";
			cubby.timeout = 1;
			cubby.numberWrongOfAttempts = 0;
			Shown.Clear();
		}

		// Starts the main window; the steps answer the password dialog and whatever opens next
		public static cubby Start(params Action<Form>[] steps)
		{
			Answer(steps);
			cubby main = new cubby();
			if ( cubby.key != null )
				main.Show();
			return main;
		}

		public static void Close(cubby main)
		{
			if ( main.TimeoutTimer != null )
				main.TimeoutTimer.Stop();
			main.Close();
			main.Dispose();
			Restart();
		}

		// A first start with the password "secret1", then the items added through the Add button of tab 0 or 1
		public static cubby NewUser(int tab, params string[][] items)
		{
			FreshStart();
			cubby main = Start(Fill("alice", "secret1", "secret1"));
			Get<TabControl>(main, "tabControlFunctions").SelectedIndex = tab;
			foreach ( string[] item in items )
			{
				Answer(Fill(item));
				Get<Button>(main, "buttonAdd").PerformClick();
			}
			Shown.Clear();
			return main;
		}

		public static cubby Login(string password, params Action<Form>[] steps)
		{
			return Start(new Action<Form>[] { Fill("alice", password) }.Concat(steps).ToArray());
		}

		public static string[] Texts(ListView list, int column)
		{
			return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
		}

		// Each step runs on the next modal form that opens (a dialog or a message box)
		public static void Answer(params Action<Form>[] steps)
		{
			if ( answerer != null )
				answerer.Dispose();
			Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
			HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			Form answered = null;
			answerer = new Timer();
			answerer.Interval = 50;
			answerer.Tick += delegate
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && ! before.Contains(f));
				if ( top == null || top == answered || queue.Count == 0 )
					return;
				answered = top;
				Shown.Add(TextOf(top));
				top.BeginInvoke(queue.Dequeue(), top);
			};
			answerer.Start();
		}

		// Types the values into the form's text fields in tab order, then presses OK
		public static Action<Form> Fill(params string[] values)
		{
			return f =>
			{
				TextBox[] boxes = f.Controls.OfType<TextBox>().Where(t => t.Visible).OrderBy(t => t.TabIndex).ToArray();
				for ( int i = 0; i < values.Length; i++ )
					boxes[i].Text = values[i];
				((Button)f.AcceptButton).PerformClick();
			};
		}

		public static Action<Form> Press(DialogResult result)
		{
			return f => f.DialogResult = result;
		}

		// A message box's message, or a dialog's title
		public static string TextOf(Form f)
		{
			FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return message != null ? (string)message.GetValue(f) : f.Text;
		}

		public static T Get<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		// Raises a control's event as a user's action does, e.g. OnDoubleClick
		public static void Raise(Control control, string method, EventArgs e)
		{
			typeof(Control).Assembly.GetType(control.GetType().FullName).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}
	}
}
