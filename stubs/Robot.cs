// Stand-in for the robot controller behind the operator interface, which is not on these machines: its
// variables, loaded from a text file of NAME=VALUE lines in the controller's notation (TRUE, 5.0, 2,
// {A1 #E1,A2 #NONE}) and kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Robot.Variables;
using BelneVel.KRLDom;

namespace BelneVel.KRCModel.Robot
{
	public interface IRobot
	{
		IKRLVariables KRLVariables { get; }
	}
}

namespace BelneVel.KRCModel.Robot.Variables
{
	public interface IKRLVariables
	{
		KRLVariable this[string name] { get; }
	}

	public class KRLVariables : IKRLVariables
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public KRLVariables(string file)
		{
			foreach (string line in File.ReadAllLines(file))
			{
				int equals = line.IndexOf('=');
				if (equals > 0) values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
			}
		}

		/// <summary>
		/// The controller refuses a name that it lacks with a KRCException.
		/// </summary>
		public KRLVariable this[string name]
		{
			get
			{
				if (!values.ContainsKey(name))
					throw new KRCException(new MessageData(MessageData.MessageTypes.Quit, "KRC", 1, "KRC", "UnknownVariable", new[] { name }));
				return new KRLVariable(values, name);
			}
		}
	}

	/// <summary>
	/// One controller variable; it holds its value as the controller's text.
	/// </summary>
	public class KRLVariable
	{
		private readonly Dictionary<string, string> values;
		private readonly string name;

		internal KRLVariable(Dictionary<string, string> values, string name)
		{
			this.values = values;
			this.name = name;
		}

		private string Text
		{
			get { return values[name]; }
		}

		public object RawValue
		{
			get { return Text; }
			set
			{
				values[name] = value is bool ? ((bool)value ? "TRUE" : "FALSE") : Convert.ToString(value, CultureInfo.InvariantCulture);
				HostModel.Print("Variable " + name + " = " + Text);
			}
		}

		public object ADSValue
		{
			get { return new ADSElement(Text); }
		}

		// The argument asks the controller for a fresh value; this one always holds its current value.
		public bool ConvertToBoolean(bool update)
		{
			return bool.Parse(Text);
		}

		public double ConvertToDouble(bool update)
		{
			return double.Parse(Text, CultureInfo.InvariantCulture);
		}

		public int ConvertToInt32(bool update)
		{
			return int.Parse(Text, CultureInfo.InvariantCulture);
		}
	}
}

namespace BelneVel.KRLDom
{
	/// <summary>
	/// A value in the controller's notation.
	/// </summary>
	public class ADSElement
	{
		private readonly string text;

		public ADSElement(string text)
		{
			this.text = text;
		}

		public string ToADSString()
		{
			return text;
		}

		public override string ToString()
		{
			return text;
		}
	}
}
