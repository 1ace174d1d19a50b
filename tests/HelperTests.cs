/*
 * Checks the plug-in's helper classes: Common's reads and writes of controller variables,
 * RegistryTools' registry values and installation directory, and Editor's buffer and file facts.
 * The variable and editor tests open the panel, then compare the messages its host model records.
 * The registry tests write under a test key of the current user and under the vendor key of the
 * local machine, and Dispose clears both.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.CheckingPosCorrection.Controls;
using BelneVel.CheckingPosCorrection.Tools;
using BelneVel.PlugIn;
using BelneVel.PlugIn.XEditor;
using Microsoft.Win32;
using Xunit;

namespace BelneVel.CheckingPosCorrection.Tests
{
	/// <summary>
	/// The helper calls for other callers, each once the panel has connected to the stand-in host.
	/// </summary>
	public class HelperTests : HostTest
	{
		private const string TestKey = @"Software\CheckingPosCorrection.Tests";
		private const string VendorKey = @"Software\LANDALIA Roboter GmbH";
		private const string VersionKey = VendorKey + @"\Version";
		/// <summary>
		/// Read once when the test class is built, before any test writes, so Dispose can tell a
		/// vendor key that was already on the machine from one the tests created.
		/// </summary>
		private readonly bool vendorKeyWasThere = Registry.LocalMachine.OpenSubKey(VendorKey) != null;

		/// <summary>
		/// Closes the hosts first, then deletes the test key. A vendor key that was there before
		/// keeps everything but the four values the tests write; one the tests created is removed
		/// as a whole.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
			if (vendorKeyWasThere)
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(VersionKey, true))
					foreach (string name in new[] { "InstallationDir", "KRCVersion", "Version", "Build" }) key.DeleteValue(name, false);
			else
				Registry.LocalMachine.DeleteSubKeyTree(VendorKey, false);
		}

		[Fact]
		public void CommonWritesAndReadsControllerVariables()
		{
			PlugInHost host = Open(20);
			Common common = new Common();
			// Each Set call returns true on success, and each Show call reads back what was just
			// written to the host's variables.
			Assert.True(common.SetBoolVar("UM_TOUCHUP", false));
			Assert.False(common.ShowBoolVar("UM_TOUCHUP"));
			Assert.True(common.SetDoubleVar("CARTESIAN_TOL", 7.25));
			Assert.Equal(7.25, common.ShowDoubleVar("CARTESIAN_TOL"));
			Assert.True(common.SetIntVar("$EX_AX_NUM", 3));
			Assert.Equal(3, common.ShowIntValue("$EX_AX_NUM"));
			// GetVar returns the variable's text in the controller's notation unchanged, here a
			// structure of axis assignments.
			Assert.Equal("{A1 #E1,A2 #NONE,A3 #NONE}", Common.GetVar("$ET1_AX"));
			Assert.Empty(host.Model.Messages.Added);

			// A name the host lacks makes its variable indexer throw a KRCException carrying Quit
			// UnknownVariable. The helpers turn that into false, 0, 0.0 or " ", and five of these
			// seven calls post the message, as the last assertion counts.
			Assert.False(common.SetBoolVar("MISSING", true));
			Assert.False(common.SetDoubleVar("MISSING", 1.0));
			Assert.False(common.SetIntVar("MISSING", 1));
			Assert.False(common.ShowBoolVar("MISSING"));
			Assert.Equal(0.0, common.ShowDoubleVar("MISSING"));
			Assert.Equal(0, common.ShowIntValue("MISSING"));
			Assert.Equal(" ", Common.GetVar("MISSING"));
			Assert.Equal(Enumerable.Repeat("Quit UnknownVariable", 5), Messages(host));
		}

		[Fact]
		public void RegistryToolsWriteAndReadValuesAndFindTheInstallationDir()
		{
			// An int and a string go under the current user's test key, which Dispose deletes.
			Assert.True(RegistryTools.WriteRegistry(RegistryTools.HKEY.HKEY_CURRENT_USER, TestKey, "Count", 42));
			Assert.True(RegistryTools.WriteRegistry(RegistryTools.HKEY.HKEY_CURRENT_USER, TestKey, "Name", "weld"));
			int number;
			string text;
			Assert.True(RegistryTools.RegistryKeyValue(RegistryTools.HKEY.HKEY_CURRENT_USER, TestKey, "Count", out number));
			Assert.Equal(42, number);
			Assert.True(RegistryTools.RegistryKeyValue(RegistryTools.HKEY.HKEY_CURRENT_USER, TestKey, "Name", out text));
			Assert.Equal("weld", text);
			// An absent value name gives false and leaves the out value at 0 or "".
			Assert.False(RegistryTools.RegistryKeyValue(RegistryTools.HKEY.HKEY_CURRENT_USER, TestKey, "Missing", out number));
			Assert.Equal(0, number);
			Assert.False(RegistryTools.RegistryKeyValue(RegistryTools.HKEY.HKEY_CURRENT_USER, TestKey, "Missing", out text));
			Assert.Equal("", text);

			// Before any InstallationDir value is written, the placeholder resolves to C:\KRC.
			// Once the value is set under the vendor's Version key, it resolves to that directory
			// instead.
			Assert.Equal(@"C:\KRC\x.src", RegistryTools.ConvertToAbsoluteFileName(@"%InstallationDir%\x.src"));
			RegistryTools.WriteRegistry(RegistryTools.HKEY.HKEY_LOCAL_MACHINE, VersionKey, "InstallationDir", @"D:\Robot");
			Assert.Equal(@"D:\Robot\x.src", RegistryTools.ConvertToAbsoluteFileName(@"%InstallationDir%\x.src"));
		}

		[Fact]
		public void EditorGivesTheBufferItsSelectionAndTheFileFacts()
		{
			PlugInHost host = Open(20);
			// ProgramEditor hands Editor one buffer name and the given selected lines.
			Editor editor = new Editor(new ProgramEditor("weld.src", new[] { "PTP P1" }));
			Assert.Equal("weld.src", editor.GetFileName());
			Assert.Equal(new[] { "PTP P1" }, editor.GetSelectedLines());
			// An empty buffer name yields an empty file name and no selection, and each of the two
			// calls posts Info NoFileAvailable.
			Editor empty = new Editor(new ProgramEditor("", new string[0]));
			Assert.Equal("", empty.GetFileName());
			Assert.Null(empty.GetSelectedLines());
			Assert.Equal(new[] { "Info NoFileAvailable", "Info NoFileAvailable" }, Messages(host));

			Assert.Equal(Path.Combine("weld", "P1"), Editor.GetKernelName("weld", "P1"));
			string file = Path.Combine(Dir, "controller.txt");
			Assert.Equal(File.GetLastWriteTime(file), Editor.GetFileModifiedTime(file));
			// GetKRCVersion joins the three Version values as "KRCVersion Version Build N"; with
			// 7.1, 8.3 and 42 that gives "7.1 8.3 Build 42".
			RegistryTools.WriteRegistry(RegistryTools.HKEY.HKEY_LOCAL_MACHINE, VersionKey, "KRCVersion", "7.1");
			RegistryTools.WriteRegistry(RegistryTools.HKEY.HKEY_LOCAL_MACHINE, VersionKey, "Version", "8.3");
			RegistryTools.WriteRegistry(RegistryTools.HKEY.HKEY_LOCAL_MACHINE, VersionKey, "Build", "42");
			Assert.Equal("7.1 8.3 Build 42", Editor.GetKRCVersion());
		}
	}
}
