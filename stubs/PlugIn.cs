// Stand-in for the robot controller's operator interface, which is not on these machines: the plug-in
// base, its placement, commands, parameter keys and the program editor's interface, as the plug-in calls
// them, with the calls that the host (PlugInHost) makes on a plug-in.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelneVel.KRCModel;

namespace BelneVel.PlugIn
{
	public enum DispPlacement { Switchable1 }
	public enum DispMode { Default }
	public enum CmdBarMode { ParameterBar }

	[AttributeUsage(AttributeTargets.Class)]
	public class PlugInPlacementAttribute : Attribute
	{
		public PlugInPlacementAttribute(DispPlacement placement)
		{
		}
		public DispMode DisplayMode { get; set; }
		public CmdBarMode CommandBarMode { get; set; }
	}

	public class CommandItem
	{
		public delegate void CommandDelegate(object[] args);

		public CommandItem(short id, CommandDelegate command)
		{
			Id = id;
			Command = command;
		}
		public short Id { get; private set; }
		public CommandDelegate Command { get; private set; }
	}

	public class CommandMap : List<CommandItem>
	{
	}

	public delegate void IncrementEventHandler(object sender, IncrementEventArgs args);

	public class IncrementEventArgs : EventArgs
	{
		public IncrementEventArgs(bool plus)
		{
			Plus = plus;
		}
		public bool Plus { get; private set; }
	}

	/// <summary>
	/// A key of the parameter bar: a text, a value, and "-"/"+" that raise Increment.
	/// </summary>
	public class ParamKeyButton
	{
		private string text = "";
		private string value = "";

		public string Text
		{
			get { return text; }
			set { text = value; if (Changed != null) Changed(this, EventArgs.Empty); }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; if (Changed != null) Changed(this, EventArgs.Empty); }
		}

		public event IncrementEventHandler Increment;
		internal event EventHandler Changed;

		internal void Press(bool plus)
		{
			if (Increment != null) Increment(this, new IncrementEventArgs(plus));
		}
	}

	public class PlugInDisplay
	{
		public readonly ParamKeyButton[] ParamKeyBar = new ParamKeyButton[6];
	}

	/// <summary>
	/// A plug-in panel. The host connects it to its model, shows and hides it, and passes on soft keys,
	/// parameter keys, Apply, OK and Cancel.
	/// </summary>
	public class PlugInBase : UserControl
	{
		protected IKRCModel krcModel;
		protected readonly PlugInDisplay thisPlugInDisplay = new PlugInDisplay();
		private bool isPlugInVisible;

		public PlugInBase(DispMode displayMode, CmdBarMode commandBarMode)
		{
			Visible = false;
		}

		protected PlugInBase thisPlugIn
		{
			get { return this; }
		}

		public CommandMap Commands { get; private set; }
		public string SoftKeyBar { get; private set; }

		protected void SetCommandMap(CommandMap commandMap)
		{
			Commands = commandMap;
		}

		protected void SetSoftKeyBar(string name)
		{
			SoftKeyBar = name;
			HostModel.Print("SoftKeyBar " + name);
		}

		public bool IsPlugInVisible
		{
			get { return isPlugInVisible; }
			private set
			{
				if (isPlugInVisible == value) return;
				isPlugInVisible = value;
				Visible = value;
				OnIsPlugInVisibleChanged();
			}
		}

		public virtual void Show(object[] parameter)
		{
			IsPlugInVisible = true;
		}

		protected virtual void OnConnection() { }
		protected virtual void OnDisconnection() { }
		protected virtual void OnNewLanguage() { }
		protected virtual void OnIsPlugInVisibleChanged() { }
		protected virtual void OnApply() { }

		protected virtual void OnAccept()
		{
			OnApply();
			IsPlugInVisible = false;
		}

		protected virtual void OnCancel()
		{
			IsPlugInVisible = false;
		}

		// The host's calls.
		public ParamKeyButton[] ParamKeyBar
		{
			get { return thisPlugInDisplay.ParamKeyBar; }
		}

		internal void Connect(IKRCModel model)
		{
			krcModel = model;
			OnConnection();
		}

		internal void Disconnect() { OnDisconnection(); }
		internal void NewLanguage() { OnNewLanguage(); }
		internal void Apply() { OnApply(); }
		internal void Accept() { OnAccept(); }
		internal void Cancel() { OnCancel(); }
	}
}

namespace BelneVel.PlugIn.XEditor
{
	public interface IXEditor
	{
		string GetBufferName(int index);
		string[] SelectedLines { get; }
	}

	/// <summary>
	/// The host's program editor with one buffer, whose name and selected lines its caller sets.
	/// </summary>
	public class ProgramEditor : IXEditor
	{
		private readonly string bufferName;
		private readonly string[] selectedLines;

		public ProgramEditor(string bufferName, string[] selectedLines)
		{
			this.bufferName = bufferName;
			this.selectedLines = selectedLines;
		}

		// There is one buffer, so every index names it.
		public string GetBufferName(int index)
		{
			return bufferName;
		}

		public string[] SelectedLines
		{
			get { return selectedLines; }
		}
	}
}
