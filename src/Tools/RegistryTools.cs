/*
 * Provides static helpers over the Microsoft.Win32 registry. The HKEY enum selects one of five
 * root keys. Reads open the subkey for reading only and turn every failure into a null value; the
 * typed overloads then turn null into a default plus false. Writes create the subkey if needed.
 * Each opened key is closed in a finally block.
 */
namespace BelneVel.CheckingPosCorrection.Tools
{
using System;
using Microsoft.Win32;


	public class RegistryTools 
	{
		public enum HKEY
		{
			HKEY_CLASSES_ROOT=1,
			HKEY_CURRENT_USER=2,
			HKEY_LOCAL_MACHINE=3,
			HKEY_USERS=4,
			HKEY_CURRENT_CONFIG=5
		}		
		/// <summary>
		/// A missing value, or one that is not a boxed int such as a string value, makes the cast
		/// throw, which gives 0 and false.
		/// </summary>
		public static bool RegistryKeyValue(HKEY Key, string SubKey, string Name, out int KeyValue)
		{
			try 
			{
				KeyValue = (int)ReadRegisty(Key, SubKey, Name);
				return true;
			}
			catch(Exception) 
			{
				KeyValue = 0;
				return false;
			}
		}
		/// <summary>
		/// A missing key or value gives "" and returns false.
		/// </summary>
		public static bool RegistryKeyValue(HKEY Key, string SubKey, string Name, out string KeyValue)
		{
			string obj;
			obj = (string)ReadRegisty(Key, SubKey, Name);
			try 
			{
				KeyValue = obj == null ? "" : obj;
				return obj!=null;
			}
			catch(Exception) 
			{
				KeyValue = "";
				return false;
			}
		}

		/// <summary>
		/// OpenSubKey returns null for a missing subkey. The following GetValue call then throws,
		/// and the catch turns that into a null result.
		/// </summary>
		private static object ReadRegisty(HKEY Key, string SubKey, string Name)
		{
			RegistryKey oRegistryKey = null;
			object oreturn;

			try
			{
				switch(Key)
				{
					case HKEY.HKEY_CLASSES_ROOT:
						oRegistryKey = Registry.ClassesRoot.OpenSubKey(SubKey);
						oreturn = oRegistryKey.GetValue(Name);
						break;
					case HKEY.HKEY_CURRENT_USER:
						oRegistryKey = Registry.CurrentUser.OpenSubKey(SubKey);
						oreturn = oRegistryKey.GetValue(Name);
						break;
					case HKEY.HKEY_LOCAL_MACHINE:
					{
						oRegistryKey = Registry.LocalMachine.OpenSubKey(SubKey);
						oreturn = oRegistryKey.GetValue(Name);
						break;
					}
					case HKEY.HKEY_USERS:
						oRegistryKey = Registry.Users.OpenSubKey(SubKey);
						oreturn = oRegistryKey.GetValue(Name);
						break;
					case HKEY.HKEY_CURRENT_CONFIG:
						oRegistryKey = Registry.CurrentConfig.OpenSubKey(SubKey);
						oreturn = oRegistryKey.GetValue(Name);
						break;
					default:
						oreturn = null;
						break;
				}

			}
			catch(Exception) 
			{
				oreturn = null;
			}
			finally
			{
				// Runs on success and on failure, and skips the close when opening the subkey
				// failed.
				if(oRegistryKey!=null) oRegistryKey.Close();
			}
			return oreturn;
		}

		/// <summary>
		/// CreateSubKey opens the subkey for writing and creates it if it does not exist. Any
		/// exception, such as missing access rights, returns false.
		/// </summary>
		public static bool WriteRegistry(HKEY Key, string SubKey, string Name, object NewValue)
		{

			RegistryKey oRegistryKey = null;

			try
			{
				switch(Key)
				{
					case HKEY.HKEY_CLASSES_ROOT:
						oRegistryKey = Registry.ClassesRoot.CreateSubKey(SubKey);
						oRegistryKey.SetValue(Name, NewValue);
						return true;
					case HKEY.HKEY_CURRENT_USER:
						oRegistryKey = Registry.CurrentUser.CreateSubKey(SubKey);
						oRegistryKey.SetValue(Name, NewValue);
						return true;
					case HKEY.HKEY_LOCAL_MACHINE:
					{
						// Only this branch flushes, which asks for the local machine hive to be
						// written out right away.
						oRegistryKey = Registry.LocalMachine.CreateSubKey(SubKey);
						oRegistryKey.SetValue(Name, NewValue);
						Registry.LocalMachine.Flush();
						return true;
					}
					case HKEY.HKEY_USERS:
						oRegistryKey = Registry.Users.CreateSubKey(SubKey);
						oRegistryKey.SetValue(Name, NewValue);
						return true;
					case HKEY.HKEY_CURRENT_CONFIG:
						oRegistryKey = Registry.CurrentConfig.CreateSubKey(SubKey);
						oRegistryKey.SetValue(Name, NewValue);
						return true;
					default:
						return true;
				}

			}
			catch(Exception) 
			{
				return false;
			}
			finally
			{
				if(oRegistryKey!=null) oRegistryKey.Close();
			}
		}

		/// <summary>
		/// Replaces every "%InstallationDir%" token with the InstallationDir value from the same
		/// version key that GetKRCVersion reads. If that value is missing, it uses "C:\KRC", so
		/// "%InstallationDir%\x.xml" becomes "C:\KRC\x.xml". The match is case-sensitive.
		/// </summary>
		public static string ConvertToAbsoluteFileName(string origFileName) 
		{
			string aString="";

			if(!RegistryKeyValue(RegistryTools.HKEY.HKEY_LOCAL_MACHINE,@"Software\LANDALIA Roboter GmbH\Version","InstallationDir",out aString))
			{
				aString = "C:\\KRC";
			}
			return origFileName.Replace("%InstallationDir%", aString);

		}
	}
}
