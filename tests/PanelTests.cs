/*
 * Drives the CheckingPosCorrection panel end to end. HostTest writes a variables file from the
 * sample controller with a test's overrides, opens a PlugInHost on it, and closes every host it
 * opened afterwards. It deletes the saved config before and after each test, so each test starts
 * without one. PanelTests then presses soft keys, parameter keys, Apply, OK and Cancel, or raises
 * key and validation events on the text boxes. It checks the controls, the parameter bar, the
 * controller variables, the log book and the posted messages.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.CheckingPosCorrection;
using BelneVel.CheckingPosCorrection.Controls;
using BelneVel.PlugIn;
using Xunit;

namespace BelneVel.CheckingPosCorrection.Tests
{
	/// <summary>
	/// Opens the panel through the stand-in host as the runner starts it, with the sample controller, and
	/// closes it after the test.
	/// </summary>
	public abstract class HostTest : IDisposable
	{
		/// <summary>
		/// The plug-in assembly's directory, where controller.txt is read and variables.txt is
		/// written.
		/// </summary>
		internal static readonly string Dir = Path.GetDirectoryName(typeof(CheckingPosCorrection).Assembly.Location);
		/// <summary>
		/// The file UserConfigSerializer uses for a CheckingPosCorrection instance (type name plus
		/// .xml beside its assembly), so deleting it drops bounds saved by an earlier test.
		/// </summary>
		internal static readonly string ConfigFile = Path.Combine(Dir, "CheckingPosCorrection.xml");
		private readonly List<PlugInHost> hosts = new List<PlugInHost>();

		protected HostTest()
		{
			File.Delete(ConfigFile);
		}

		/// <summary>
		/// Closing a host runs its OnFormClosed, which disconnects the panel and unsubscribes from
		/// the static HostModel.Printed event; a host left open would keep receiving later tests'
		/// printed lines. A hidden panel has already closed its host, hence the IsDisposed check.
		/// </summary>
		public virtual void Dispose()
		{
			foreach (PlugInHost host in hosts) if (!host.IsDisposed) host.Close();
			File.Delete(ConfigFile);
		}

		/// <summary>
		/// Opens the panel on the sample controller, with each pair's variable set to its value, or
		/// removed where the value is null.
		/// </summary>
		internal PlugInHost Open(int userLevel, params string[] variables)
		{
			// Each line splits at its first '=', name before and value after, so a value may hold
			// further '='. A name listed twice in controller.txt makes ToDictionary throw.
			Dictionary<string, string> values = File.ReadAllLines(Path.Combine(Dir, "controller.txt")).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));
			// variables come in name/value pairs: ("$EX_AX_NUM", "1") overrides one line, and
			// ("CARTESIAN_TOL", null) drops one.
			for (int i = 0; i < variables.Length; i += 2)
				if (variables[i + 1] == null) values.Remove(variables[i]); else values[variables[i]] = variables[i + 1];
			string file = Path.Combine(Dir, "variables.txt");
			File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
			// The host loads the panel from this assembly's location and reads its texts from the
			// same path with the .ini extension.
			PlugInHost host = new PlugInHost(typeof(CheckingPosCorrection).Assembly.Location, file, userLevel);
			hosts.Add(host);
			host.Open();
			return host;
		}

		/// <summary>
		/// Searches all descendants by name and takes the first match; a name with no match throws
		/// instead of returning null.
		/// </summary>
		internal static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Each posted message as "Type Key", e.g. "Quit UnknownVariable", so tests compare
		/// messages without their parameters.
		/// </summary>
		internal static string[] Messages(PlugInHost host)
		{
			return host.Model.Messages.Added.Select(m => m.Type + " " + m.Key).ToArray();
		}
	}

	/// <summary>
	/// The panel's jobs.
	/// </summary>
	public class PanelTests : HostTest
	{
		private static string Unit(UserControl1 editor)
		{
			return Find<Label>(editor, "labelUnit").Text;
		}

		/// <summary>
		/// Module procedures as "Module Number Enable", in the order the panel switched them.
		/// </summary>
		private static string[] ModulProcs(PlugInHost host)
		{
			return host.Model.Commands.ModulProcs.Select(p => p.Module + " " + p.Number + " " + p.Enable).ToArray();
		}

		/// <summary>
		/// Raises a protected Control event handler, as the form does on a key press or on leaving a box.
		/// </summary>
		private static void Raise(Control control, string method, EventArgs args)
		{
			// The method is looked up on Control, and Invoke still dispatches to an override on
			// the given control.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
		}

		[Fact]
		public void OpenShowsTheControllersValuesAndTheFirstAxis()
		{
			PlugInHost host = Open(20);
			CheckingPosCorrection panel = (CheckingPosCorrection)host.PlugIn;
			Assert.True(Find<CheckBox>(panel, "checkBox1").Checked);
			Assert.Equal(5.0, Find<UserControl1>(panel, "realCartTol").RealValue);
			Assert.Equal(2.5, Find<UserControl1>(panel, "realRotAngle").RealValue);
			UserControl1 axis = Find<UserControl1>(panel, "realExtAxis");
			Assert.Equal(10.0, axis.RealValue);
			Assert.Equal("E1", axis.LabelDiscription);
			Assert.Equal("mm", Unit(axis));
			Assert.True(axis.Visible);
			// The first three parameter keys show the cartesian tolerance, the rotation angle and
			// the current external axis, each as text and value.
			Assert.Equal(new[] { "..ance 5.0", "..ngle 2.5", "E1 10.0" }, panel.ParamKeyBar.Take(3).Select(k => k.Text + " " + k.Value));
			Assert.Equal("skUserTouchUp2", panel.SoftKeyBar);
			Assert.Equal("Limit point correction", host.Text);
		}

		[Fact]
		public void SoftKeyBarAndAxisEditorFollowTheConfiguredAxes()
		{
			// With $EX_AX_NUM at 1 and every $ET1_AX entry at #NONE, the asserts expect the
			// one-axis bar and E3. With 0 axes, the axis editor is hidden.
			PlugInHost host = Open(20, "$EX_AX_NUM", "1", "$ET1_AX", "{A1 #NONE,A2 #NONE,A3 #NONE}");
			Assert.Equal("skUserTouchUp", host.PlugIn.SoftKeyBar);
			Assert.Equal("E3", Find<UserControl1>(host.PlugIn, "realExtAxis").LabelDiscription);
			// The first host stays open beside the second until Dispose closes both.
			host = Open(20, "$EX_AX_NUM", "0");
			Assert.Equal("skUserTouchUp", host.PlugIn.SoftKeyBar);
			Assert.False(Find<UserControl1>(host.PlugIn, "realExtAxis").Visible);
		}

		[Fact]
		public void BelowLevel20ThePanelIsViewOnly()
		{
			// At user level 10 the asserts expect disabled editors and three module procedures
			// switched off on opening. Soft key 1 and the parameter keys then leave every value as
			// opened.
			PlugInHost host = Open(10);
			CheckBox check = Find<CheckBox>(host.PlugIn, "checkBox1");
			UserControl1 cartesian = Find<UserControl1>(host.PlugIn, "realCartTol");
			Assert.False(check.Enabled);
			Assert.False(cartesian.EnabledTextBox);
			Assert.False(Find<UserControl1>(host.PlugIn, "realExtAxis").EnabledTextBox);
			Assert.Equal(new[] { "CHECKINGPOSCORRECTION 1 False", "HMI 5001 False", "HMI 5003 False" }, ModulProcs(host));
			host.PressSoftKey(1);
			host.PressParamKey(0, true);
			host.PressParamKey(2, true);
			Assert.True(check.Checked);
			Assert.Equal(5.0, cartesian.RealValue);
			Assert.Equal(10.0, Find<UserControl1>(host.PlugIn, "realExtAxis").RealValue);
			// Cancel hides the panel, so the host's AfterCommand closes and disposes the window.
			// The two procedures re-enabled then follow the three from opening, hence Skip(3).
			host.Cancel();
			Assert.Equal(new[] { "HMI 5001 True", "HMI 5003 True" }, ModulProcs(host).Skip(3));
			Assert.True(host.IsDisposed);
		}

		[Fact]
		public void SoftKey1TogglesTheLimitation()
		{
			PlugInHost host = Open(20);
			CheckBox check = Find<CheckBox>(host.PlugIn, "checkBox1");
			host.PressSoftKey(1);
			Assert.False(check.Checked);
			host.PressSoftKey(1);
			Assert.True(check.Checked);
		}

		[Fact]
		public void SoftKey2MovesToTheNextAxisAndKeepsTheEditedValue()
		{
			PlugInHost host = Open(20);
			UserControl1 axis = Find<UserControl1>(host.PlugIn, "realExtAxis");
			// The edit to E1 is held while soft key 2 moves to E3, which shows its own 4.0 in deg.
			// It comes back on the next press, with no Apply in between.
			axis.RealValue = 12.0;
			host.PressSoftKey(2);
			Assert.Equal("E3", axis.LabelDiscription);
			Assert.Equal("deg", Unit(axis));
			Assert.Equal(4.0, axis.RealValue);
			Assert.Equal("E3 4.0", host.PlugIn.ParamKeyBar[2].Text + " " + host.PlugIn.ParamKeyBar[2].Value);
			host.PressSoftKey(2);
			Assert.Equal("E1", axis.LabelDiscription);
			Assert.Equal(12.0, axis.RealValue);
		}

		[Fact]
		public void ParamKeysStepByATenthWithinTheBounds()
		{
			// The rotation angle starts at 20.0 and the axis tolerance at 0.0, so the steps hit
			// the bounds. 5.0 + 0.1 gives 5.1, 20.0 + 0.1 stays 20.0, and 0.0 − 0.1 stays 0.0
			// before + 0.1 gives 0.1, all without a message.
			PlugInHost host = Open(20, "ROTATION_ANGLE", "20.0", "EXTAX_TOL[1]", "0.0");
			host.PressParamKey(0, true);
			Assert.Equal(5.1, Find<UserControl1>(host.PlugIn, "realCartTol").RealValue);
			Assert.Equal("5.1", host.PlugIn.ParamKeyBar[0].Value);
			host.PressParamKey(1, true);
			Assert.Equal("20.0", host.PlugIn.ParamKeyBar[1].Value);
			host.PressParamKey(2, false);
			host.PressParamKey(2, true);
			Assert.Equal("0.1", host.PlugIn.ParamKeyBar[2].Value);
			Assert.Empty(host.Model.Messages.Added);
		}

		[Fact]
		public void TypingTakesDigitsAndOnePointAndKeepsTheBounds()
		{
			PlugInHost host = Open(20);
			UserControl1 cartesian = Find<UserControl1>(host.PlugIn, "realCartTol");
			TextBox box = Find<TextBox>(cartesian, "textBoxLimit");
			// Raises OnKeyPress with the character and reports whether the box marked it Handled,
			// that is, swallowed it.
			Func<char, bool> swallowed = c => { KeyPressEventArgs e = new KeyPressEventArgs(c); Raise(box, "OnKeyPress", e); return e.Handled; };
			Assert.False(swallowed('7'));
			Assert.True(swallowed('-'));
			Assert.True(swallowed('a'));
			// A point is refused while the box holds its opened text, and taken once the text is
			// 5.
			Assert.True(swallowed('.'));
			box.Text = "5";
			Assert.False(swallowed('.'));

			// Setting Text clamps at once: 150 becomes the upper bound 100.0, which is also copied
			// to the parameter key, and 0.5 becomes the lower bound 1.0. Each clamp posts Info
			// OutOfLimit.
			box.Text = "150";
			Assert.Equal("100.0", box.Text);
			Assert.Equal("100.0", host.PlugIn.ParamKeyBar[0].Value);
			box.Text = "0.5";
			Assert.Equal("1.0", box.Text);
			Assert.Equal(new[] { "Info OutOfLimit", "Info OutOfLimit" }, Messages(host));

			// Leaving the box empty or with a lone point restores the last valid 1.0; the empty
			// case posts a third message.
			box.Text = "";
			Raise(box, "OnValidating", new CancelEventArgs());
			Assert.Equal("1.0", box.Text);
			Assert.Equal(3, host.Model.Messages.Added.Count);
			box.Text = ".";
			Raise(box, "OnValidating", new CancelEventArgs());
			Assert.Equal("1.0", box.Text);

			// With Max lowered below the held 1.0, the editor's own validation sets Cancel, which
			// in Windows Forms keeps focus in it.
			cartesian.Max = 0.5;
			CancelEventArgs leaving = new CancelEventArgs();
			Raise(cartesian, "OnValidating", leaving);
			Assert.True(leaving.Cancel);
		}

		[Fact]
		public void ApplyAndOkWriteTheControllerLogAndSaveTheBounds()
		{
			PlugInHost host = Open(20);
			Find<UserControl1>(host.PlugIn, "realCartTol").RealValue = 7.5;
			Find<UserControl1>(host.PlugIn, "realRotAngle").RealValue = 3.0;
			Find<UserControl1>(host.PlugIn, "realExtAxis").RealValue = 11.0;
			host.PressSoftKey(2);
			Find<UserControl1>(host.PlugIn, "realExtAxis").RealValue = 6.0;
			host.Apply();
			// RawValue's setter writes a bool as TRUE or FALSE and other values in the invariant
			// culture, so 3.0 and 11.0 come back as "3" and "11". Both axes' edits are written,
			// although E1 was left via soft key 2.
			Assert.Equal(new[] { "TRUE", "7.5", "3", "11", "6" }, new[] { "UM_TOUCHUP", "CARTESIAN_TOL", "ROTATION_ANGLE", "EXTAX_TOL[1]", "EXTAX_TOL[3]" }.Select(v => host.Model.KRLVariables[v].RawValue));
			// Apply writes one log entry and keeps the window open. OK after soft key 1 writes
			// FALSE, logs again and closes the window.
			Assert.Equal("LimitationEnabled", host.Model.LogBook.Added.Single().Key);
			Assert.False(host.IsDisposed);

			host.PressSoftKey(1);
			host.Accept();
			Assert.Equal("FALSE", host.Model.KRLVariables["UM_TOUCHUP"].RawValue);
			Assert.Equal("LimitationDisabled", host.Model.LogBook.Added.Last().Key);
			Assert.True(host.IsDisposed);

			// Apply and OK saved the config, so lowering its cartesian maximum from 100 to 50 and
			// reopening makes the typed 60 clamp to 50. If the exact element text is absent,
			// Replace changes nothing.
			File.WriteAllText(ConfigFile, File.ReadAllText(ConfigFile).Replace("<MaxValCartDist>100<", "<MaxValCartDist>50<"));
			host = Open(20);
			// Controls["realCartTol"] finds only a direct child of the panel.
			Find<TextBox>(host.PlugIn.Controls["realCartTol"], "textBoxLimit").Text = "60";
			Assert.Equal(50.0, Find<UserControl1>(host.PlugIn, "realCartTol").RealValue);
		}

		[Fact]
		public void AVariableMissingWhileOpeningPostsTheControllersMessageAndCancels()
		{
			// Without CARTESIAN_TOL, the host's indexer throws a KRCException. The panel then
			// posts its Quit UnknownVariable message naming the variable and hides itself, which
			// closes the host.
			PlugInHost host = Open(20, "CARTESIAN_TOL", null);
			Assert.Equal(new[] { "Quit UnknownVariable" }, Messages(host));
			Assert.Equal("CARTESIAN_TOL", host.Model.Messages.Added[0].Parameter[0]);
			Assert.False(host.PlugIn.IsPlugInVisible);
			Assert.True(host.IsDisposed);
		}
	}
}
