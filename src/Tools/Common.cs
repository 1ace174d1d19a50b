/*
 * Reads and writes controller variables by name through the shared KRL.Variables accessor. The
 * setters return false when a KRCException is thrown and post that exception's message through
 * MessageHelper.krcModel. ShowBoolVar and ShowDoubleVar handle KRCException in the same way and
 * return false or 0.0, while any other exception reaches the caller. ShowIntValue and GetVar catch
 * everything and fall back to 0 and " ".
 */
namespace BelneVel.CheckingPosCorrection.Tools
{
using System;
using System.Windows.Forms;
using System.Globalization;

using BelneVel.KRCModel.Units;

	public class Common
	{
		public Common()
		{
		}

		/// <summary>
		/// The value is assigned as RawValue without conversion.
		/// </summary>
		public bool SetBoolVar(string VarName, bool VarValue)
		{
			try 
			{
				KRL.Variables[VarName].RawValue = VarValue;
		
			}
			catch (BelneVel.KRCModel.KRCException exc) 
			{
				MessageHelper.krcModel.Messages.Add(exc.MessageData);
				return false;
			}
			return true;
		}
		public bool ShowBoolVar(string VarName)
		{
			try
			{
				return KRL.Variables[VarName].ConvertToBoolean(true);
			}
			catch (BelneVel.KRCModel.KRCException exc) 
			{
				MessageHelper.krcModel.Messages.Add(exc.MessageData);
				return false;
			}
		}
		public bool SetDoubleVar(string VarName, double VarValue)
		{
			try 
			{
				KRL.Variables[VarName].RawValue = VarValue;

			}
			catch (BelneVel.KRCModel.KRCException exc) 
			{
				MessageHelper.krcModel.Messages.Add(exc.MessageData);
				return false;
			}
			return true;
		}
		/// <summary>
		/// The value's text is parsed in the invariant culture. "12.5" gives 12.5, and empty text
		/// gives 0.0.
		/// </summary>
		public double ShowDoubleVar(string VarName)
		{
			string dblString="";
			try
			{
				dblString = KRL.Variables[VarName].ADSValue.ToString();
				// A FormatException from unparsable text is not a KRCException, so it is not
				// caught here.
				if(dblString.Length>0) {
					return (double.Parse(dblString,NumberFormatInfo.InvariantInfo));
				}
				else 
				{
					return 0.0;
				}
			}
			catch (BelneVel.KRCModel.KRCException exc) 
			{
				MessageHelper.krcModel.Messages.Add(exc.MessageData);
				return 0.0;
			}
		}

		public bool SetIntVar(string VarName, int VarValue)
		{
			try 
			{
				KRL.Variables[VarName].RawValue = VarValue;
		
			}
			catch (BelneVel.KRCModel.KRCException exc) 
			{
				MessageHelper.krcModel.Messages.Add(exc.MessageData);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Convert.ToInt32 parses in the current culture. Any failure, including an unknown
		/// variable, yields 0 and posts no message.
		/// </summary>
		public int ShowIntValue(string VarName)
		{
			string intString="";
			try
			{
				intString = KRL.Variables[VarName].ADSValue.ToString();
				if(intString.Length>0) {
					return Convert.ToInt32(intString);
				}
				else 
				{
					return 0;
				}
			}
			catch (Exception) 
			{
				return 0;
			}
		}
		/// <summary>
		/// Any failure, including a value that is not an ADSElement, returns a single space rather
		/// than an empty string.
		/// </summary>
		static public string GetVar(string VarName) 
		{
			string myValue;
			try 
			{
				myValue = ((BelneVel.KRLDom.ADSElement)BelneVel.CheckingPosCorrection.KRL.Variables[VarName].ADSValue).ToADSString();
			}
			catch
			{
				myValue = " ";
			}
			return myValue;
		}
	}
}
