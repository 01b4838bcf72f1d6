using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Valbetro.Tests
{
	/// <summary>
	/// Answers the dialogs that the code under test opens, as a user would, while it lives: each
	/// open form whose caption has an answer gets it, on the form's own thread. Message boxes are
	/// kept as "caption: text" in Messages (Mono's message box keeps its text in a field).
	/// </summary>
	internal sealed class Dialogs : IDisposable
	{
		public readonly ArrayList Messages = ArrayList.Synchronized(new ArrayList());
		private readonly Hashtable _answers = Hashtable.Synchronized(new Hashtable());
		// The dialogs whose answer runs now.
		private readonly Hashtable _busy = Hashtable.Synchronized(new Hashtable());
		private readonly Thread _thread;
		private volatile bool _stop;

		public Dialogs()
		{
			_thread = new Thread(_watch);
			_thread.IsBackground = true;
			_thread.Start();
		}

		/// <summary>
		/// Answers every dialog with that caption by clicking its button of that text.
		/// </summary>
		public Dialogs Click(string caption, string button)
		{
			return Answer(caption, delegate(Form form) { Dialogs.Press(form, button); });
		}

		public Dialogs Answer(string caption, Action<Form> answer)
		{
			_answers[caption] = answer;
			return this;
		}

		public string Text
		{
			get { return string.Join("\n", (string[])Messages.ToArray(typeof(string))); }
		}

		/// <summary>
		/// Clicks the button of that text on form (or among its children).
		/// </summary>
		public static void Press(Control form, string button)
		{
			foreach (Control control in form.Controls)
			{
				if (control is Button && control.Text == button)
					((Button)control).PerformClick();
				else
					Press(control, button);
			}
		}

		/// <summary>
		/// Types file into the file name box of a file dialog and clicks its button of that text.
		/// </summary>
		public static void ChooseFile(Form form, string file, string button)
		{
			// Mono's dialog lists the folder on a thread of its own, which a name typed at once
			// can deadlock; a user takes longer.
			for (DateTime until = DateTime.Now.AddMilliseconds(500); DateTime.Now < until; Thread.Sleep(10))
				Application.DoEvents();
			foreach (ComboBox box in FindAll<ComboBox>(form))
			{
				if (box.DropDownStyle == ComboBoxStyle.DropDown)
					box.Text = file;
			}
			Press(form, button);
		}

		/// <summary>
		/// The controls of type T on form, at any depth.
		/// </summary>
		public static ArrayList FindAll<T>(Control form) where T : Control
		{
			ArrayList all = new ArrayList();
			foreach (Control control in form.Controls)
			{
				if (control is T)
					all.Add(control);
				all.AddRange(FindAll<T>(control));
			}
			return all;
		}

		/// <summary>
		/// The first control of type T on form, at any depth.
		/// </summary>
		public static T Find<T>(Control form) where T : Control
		{
			foreach (Control control in form.Controls)
			{
				T found = control as T ?? Find<T>(control);
				if (found != null)
					return found;
			}
			return null;
		}

		private void _watch()
		{
			Hashtable seen = new Hashtable();
			while (!_stop)
			{
				Thread.Sleep(50);
				// The forms are listed on the form's thread, which may open or close one meanwhile:
				// the list is then read again, and a place left empty is passed over.
				Form[] forms;
				try
				{
					forms = new Form[Application.OpenForms.Count];
					((ICollection)Application.OpenForms).CopyTo(forms, 0);
				}
				catch (ArgumentException)
				{
					continue;
				}
				foreach (Form form in forms)
				{
					if (form == null)
						continue;
					Action<Form> answer = (Action<Form>)_answers[form.Text];
					if (answer == null || !form.Visible || _busy.Contains(form))
						continue;
					// A dialog still open a second after its answer is answered again.
					if (seen.Contains(form) && DateTime.Now - (DateTime)seen[form] < TimeSpan.FromSeconds(1))
						continue;
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text != null && !seen.Contains(form))
						Messages.Add(form.Text + ": " + text.GetValue(form));
					seen[form] = DateTime.Now;
					Form dialog = form;
					_busy[dialog] = true;
					try
					{
						dialog.BeginInvoke(new MethodInvoker(delegate
						{
							try
							{
								if (!dialog.IsDisposed)
									answer(dialog);
							}
							finally
							{
								_busy.Remove(dialog);
							}
						}));
					}
					catch (InvalidOperationException)
					{
						// The dialog closed meanwhile.
						_busy.Remove(dialog);
					}
				}
			}
		}

		public void Dispose()
		{
			_stop = true;
			_thread.Join();
		}
	}
}
