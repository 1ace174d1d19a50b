/*
 * Wraps the editor plugin interface handed to the constructor to read the current buffer name and
 * the selected lines. When either is missing, it posts an info message through MessageHelper and
 * returns an empty value instead. The static helpers need no instance: they join paths, read a
 * file's last write time, and build a version string from registry values read through
 * RegistryTools.
 */
namespace BelneVel.CheckingPosCorrection.Controls
{
	using System;
	using BelneVel;
	using BelneVel.CheckingPosCorrection.Tools;
	using System.Windows.Forms;
	using System.IO;
	using System.Diagnostics;
	using BelneVel.CheckingPosCorrection;

	public class Editor
	{

		BelneVel.PlugIn.XEditor.IXEditor m_xedit;

		public Editor(BelneVel.PlugIn.XEditor.IXEditor xedit)
		{
			this.m_xedit = xedit;
		}

		public enum LanguageDBKeys { TO, EnterNewDescriptionFor, NotUsed, Select }

		public string GetFileName()
		{
			string rtn;
			rtn = m_xedit.GetBufferName(-1);
			// Null and empty names are treated alike. Both post NoFileAvailable, so the caller
			// only has to check for "".
			if (rtn == null || rtn.Length == 0) 
			{
				MessageHelper.SendInfo(Messages.NoFileAvailable);
				return "";
			}
			else
			{
				return rtn;
			}
		}

		public string[] GetSelectedLines()
		{
			string[] rtnLines;
			rtnLines = m_xedit.SelectedLines;
			// An empty selection reports the same NoFileAvailable message as a missing file. The
			// caller gets null rather than an empty array.
			if (rtnLines == null || rtnLines.Length == 0) 
			{
				MessageHelper.SendInfo(Messages.NoFileAvailable);
				return null;
			}
			else 
			{
				return rtnLines;
			}

		}
		/// <summary>
		/// Path.Combine puts a separator between the parts, so "dir" and "P1" give "dir\P1". If
		/// pointName is rooted, Path.Combine returns it alone.
		/// </summary>
		public static string GetKernelName(string bufferName, string pointName)
		{ 
			return Path.Combine(bufferName, pointName);
		}

		public static DateTime GetFileModifiedTime(string Filename) 
		{
			try
			{
				FileInfo oFileInfo = new FileInfo(Filename);
				return oFileInfo.LastWriteTime;
			}
			catch (System.Exception ex) 
			{
				if (TraceSwitches.CartDistTrace.TraceError)
					Trace.WriteLine("MSG: " +ex.Message, "ImprovedTorqueMonitoring -> ERROR in GetFileModifiedTime");
				// On any failure the error is traced only when CartDistTrace is at Error level,
				// and the current time is returned so the caller still gets a usable timestamp.
				return System.DateTime.Now;
			}
		}

		#region RegiTools
		public static string GetKRCVersion() 
		{
			string sKRCVersion="";
			string sVersion = "";
			string sBuild = "";
			RegistryTools.RegistryKeyValue(RegistryTools.HKEY.HKEY_LOCAL_MACHINE, @"Software\LANDALIA Roboter GmbH\Version","KRCVersion",out sKRCVersion);
			RegistryTools.RegistryKeyValue(RegistryTools.HKEY.HKEY_LOCAL_MACHINE, @"Software\LANDALIA Roboter GmbH\Version","Version",out sVersion);
			RegistryTools.RegistryKeyValue(RegistryTools.HKEY.HKEY_LOCAL_MACHINE, @"Software\LANDALIA Roboter GmbH\Version","Build",out sBuild);
			// Values that are missing come back as "", so with all three absent the result is "
			// Build ".
			return sKRCVersion+" "+sVersion+" Build "+sBuild;
		}
		#endregion
		}
}
