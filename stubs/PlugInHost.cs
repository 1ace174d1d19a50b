// Stand-in for the robot controller's operator interface, which is not on these machines: the runner that
// does the host's part for one plug-in, in a window of its own.
//   mono KRCStandIn.exe PLUGIN.dll VARIABLES.txt USERLEVEL
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.KRCModel;

namespace BelneVel.PlugIn
{
	/// <summary>
	/// Holds the panel, a row for each parameter key, the soft keys of the current bar, Apply, OK and
	/// Cancel, and the lines that the host prints. When the panel is hidden or the window closes, the
	/// panel is disconnected.
	/// </summary>
	public class PlugInHost : Form
	{
		public readonly PlugInBase PlugIn;
		public readonly HostModel Model;
		private readonly FlowLayoutPanel keys = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
		private readonly FlowLayoutPanel softKeys = new FlowLayoutPanel { Size = new Size(240, 70) };
		private readonly ListBox output = new ListBox { Dock = DockStyle.Bottom, Height = 110 };
		private string softKeyBar;

		/// <summary>
		/// Creates the plug-in that carries PlugInPlacementAttribute, with its modes, connects it to a
		/// model of its texts file (beside it, ending in .ini), the variables file and the user level, and
		/// gives it its language.
		/// </summary>
		public PlugInHost(string plugInFile, string variablesFile, int userMode)
		{
			Type type = Assembly.LoadFrom(plugInFile).GetTypes().First(t => t.IsSubclassOf(typeof(PlugInBase)) && t.IsDefined(typeof(PlugInPlacementAttribute), false));
			PlugInPlacementAttribute placement = (PlugInPlacementAttribute)type.GetCustomAttributes(typeof(PlugInPlacementAttribute), false)[0];
			PlugIn = (PlugInBase)Activator.CreateInstance(type, placement.DisplayMode, placement.CommandBarMode);
			Model = new HostModel(Path.ChangeExtension(plugInFile, ".ini"), variablesFile, userMode);
			HostModel.Printed += ShowLine;
			PlugIn.Dock = DockStyle.Left;
			Controls.Add(keys);
			Controls.Add(PlugIn);
			Controls.Add(output);
			ClientSize = new Size(PlugIn.Width + 250, PlugIn.Height + output.Height);

			PlugIn.Connect(Model);
			PlugIn.NewLanguage();
			Text = PlugIn.Text;
			HostModel.Print("Window " + Text);

			for (int i = 0; i < PlugIn.ParamKeyBar.Length; i++)
				if (PlugIn.ParamKeyBar[i] != null) AddParamKeyRow(i);
			keys.Controls.Add(softKeys);
			keys.Controls.Add(Row(Key("Apply", delegate { Apply(); }), Key("OK", delegate { Accept(); }), Key("Cancel", delegate { Cancel(); })));
		}

		private void ShowLine(string line)
		{
			output.Items.Add(line);
			output.TopIndex = output.Items.Count - 1;
		}

		private static Button Key(string text, EventHandler click)
		{
			Button button = new Button { Text = text, Width = 70 };
			button.Click += click;
			return button;
		}

		private static FlowLayoutPanel Row(params Control[] controls)
		{
			FlowLayoutPanel row = new FlowLayoutPanel { Size = new Size(240, 32) };
			row.Controls.AddRange(controls);
			return row;
		}

		private void AddParamKeyRow(int index)
		{
			ParamKeyButton key = PlugIn.ParamKeyBar[index];
			Label label = new Label { Width = 90, TextAlign = ContentAlignment.MiddleLeft };
			key.Changed += delegate
			{
				string text = key.Text + " " + key.Value;
				if (label.Text == text) return;
				label.Text = text;
				HostModel.Print("ParamKey " + index + ": " + text);
			};
			Button minus = Key("-", delegate { PressParamKey(index, false); }), plus = Key("+", delegate { PressParamKey(index, true); });
			minus.Width = plus.Width = 45;
			keys.Controls.Add(Row(label, minus, plus));
		}

		/// <summary>
		/// Shows the window, then the panel in it.
		/// </summary>
		public void Open()
		{
			Show();
			PlugIn.Show(new object[0]);
			AfterCommand();
		}

		/// <summary>
		/// A hidden panel closes the window even where an editor in it fails validation.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!PlugIn.IsPlugInVisible) e.Cancel = false;
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			HostModel.Printed -= ShowLine;
			PlugIn.Disconnect();
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Closes the window once the panel is hidden, else shows the soft keys of the current bar.
		/// </summary>
		private void AfterCommand()
		{
			if (!PlugIn.IsPlugInVisible)
			{
				Close();
				return;
			}
			if (softKeyBar == PlugIn.SoftKeyBar) return;
			softKeyBar = PlugIn.SoftKeyBar;
			softKeys.Controls.Clear();
			foreach (KeyValuePair<string, string> softKey in Model.Language.Section(softKeyBar ?? ""))
			{
				short id = short.Parse(softKey.Key);
				Button button = Key(softKey.Value, delegate { PressSoftKey(id); });
				button.Width = 110;
				softKeys.Controls.Add(button);
			}
		}

		public void PressSoftKey(short id)
		{
			HostModel.Print("SoftKey " + id + " " + Model.Language.GetLanguageString(softKeyBar, id.ToString()));
			PlugIn.Commands.First(c => c.Id == id).Command(new object[0]);
			AfterCommand();
		}

		public void PressParamKey(int index, bool plus)
		{
			PlugIn.ParamKeyBar[index].Press(plus);
		}

		public void Apply()
		{
			PlugIn.Apply();
			AfterCommand();
		}

		public void Accept()
		{
			PlugIn.Accept();
			AfterCommand();
		}

		public void Cancel()
		{
			PlugIn.Cancel();
			AfterCommand();
		}

		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length != 3)
			{
				Console.Error.WriteLine("usage: KRCStandIn.exe PLUGIN.dll VARIABLES.txt USERLEVEL");
				return 2;
			}
			PlugInHost host = new PlugInHost(args[0], args[1], int.Parse(args[2]));
			host.Open();
			if (!host.IsDisposed) Application.Run(host);
			return 0;
		}
	}
}
