using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SiteInitiator.Tests
{
	/// <summary>
	/// Drives MainForm as a user does: its controls' own events, its private parts reached by
	/// reflection, and the modal dialogs that it opens answered from a timer.
	/// </summary>
	static class Ui
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static T Get<T>(object o, string name)
		{
			for(Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if(f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static void Call(object o, string name, params object[] args)
		{
			try
			{
				o.GetType().GetMethod(name, Any).Invoke(o, args);
			}
			catch(TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		public static MainForm Start()
		{
			MainForm form = new MainForm();
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static Bitmap Image(MainForm form)
		{
			return (Bitmap)Get<PictureBox>(form, "pbFloor").Image;
		}

		public static string SaveImage(Bitmap b)
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			b.Save(path, ImageFormat.Png);
			return path;
		}

		/// <summary>A light floor plan of the given size, loaded by File > New.</summary>
		public static MainForm StartWithImage(int width, int height)
		{
			MainForm form = Start();
			Bitmap b = new Bitmap(width, height);
			using(Graphics g = Graphics.FromImage(b)) g.Clear(Color.White);
			Answer(FileName(Get<FileDialog>(form, "fdNew"), SaveImage(b)));
			Get<MenuItem>(form, "miNew").PerformClick();
			return form;
		}

		public static void Tool(MainForm form, string bar, int index)
		{
			ToolBar toolBar = Get<ToolBar>(form, bar);
			Call(toolBar, "OnButtonClick", new ToolBarButtonClickEventArgs(toolBar.Buttons[index]));
		}

		public static void Mouse(MainForm form, string what, int x, int y)
		{
			Call(Get<PictureBox>(form, "pbFloor"), what, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		public static void Click(MainForm form, int x, int y)
		{
			Mouse(form, "OnMouseDown", x, y);
			Application.DoEvents();
		}

		static Timer timer;

		/// <summary>
		/// Answers the modal dialogs that open next, in order, one action each, the last opened
		/// first; what is left of the actions given before is dropped.
		/// </summary>
		public static void Answer(params Action<Form>[] actions)
		{
			Queue<Action<Form>> queue = new Queue<Action<Form>>(actions);
			HashSet<Form> answered = new HashSet<Form>();
			if(timer != null) timer.Stop();
			if(actions.Length == 0) return;
			timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach(Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
				{
					if(f is MainForm || !f.Visible || answered.Contains(f)) continue;
					answered.Add(f);
					if(queue.Count == 1) timer.Stop();
					queue.Dequeue()(f);
					return;
				}
			};
			timer.Start();
		}

		public static Action<Form> FileName(FileDialog dialog, string path)
		{
			return delegate
			{
				Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
				Get<Button>(dialog, "openSaveButton").PerformClick();
			};
		}

		/// <summary>Types the texts into the dialog's text boxes in tab order and presses its button.</summary>
		public static Action<Form> Type(params string[] texts)
		{
			return delegate(Form f)
			{
				List<TextBox> boxes = new List<TextBox>();
				Button button = null;
				foreach(Control c in f.Controls)
				{
					if(c is TextBox) boxes.Add((TextBox)c);
					if(c is Button) button = (Button)c;
				}
				boxes.Sort((a, b) => a.TabIndex.CompareTo(b.TabIndex));
				for(int i = 0; i < texts.Length; i++) boxes[i].Text = texts[i];
				button.PerformClick();
			};
		}

		public static readonly Action<Form> Close = f => f.Close();
	}
}
