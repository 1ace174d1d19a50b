// Stand-in for the robot controller's operator interface and the controller behind it, which are not on
// these machines: the host's model as the plug-in calls it (messages, log book, texts, module procedures,
// user level, robot service), printing what it is given on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.LogBook;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Robot;
using BelneVel.KRCModel.Robot.Variables;

namespace BelneVel.KRCModel
{
	public interface IKRCModel
	{
		MessageHandler Messages { get; }
		LogBookHandler LogBook { get; }
		Language Language { get; }
		CommandHandler Commands { get; }
		int UserMode { get; }
		object GetService(Type serviceType);
	}

	public class KRCException : Exception
	{
		public KRCException(MessageData messageData) : base(messageData.Key)
		{
			MessageData = messageData;
		}
		public MessageData MessageData { get; private set; }
	}

	/// <summary>
	/// The host's model for one plug-in: its texts file, the controller's variables and the user level.
	/// </summary>
	public class HostModel : IKRCModel, IRobot
	{
		public HostModel(string textsFile, string variablesFile, int userMode)
		{
			Language = new Language(textsFile);
			Messages = new MessageHandler(Language);
			LogBook = new LogBookHandler(Language);
			Commands = new CommandHandler();
			KRLVariables = new KRLVariables(variablesFile);
			UserMode = userMode;
		}

		public MessageHandler Messages { get; private set; }
		public LogBookHandler LogBook { get; private set; }
		public Language Language { get; private set; }
		public CommandHandler Commands { get; private set; }
		public int UserMode { get; private set; }
		public IKRLVariables KRLVariables { get; private set; }

		public object GetService(Type serviceType)
		{
			return serviceType.IsInstanceOfType(this) ? this : null;
		}

		/// <summary>
		/// Each line that the host prints goes to standard output and to Printed, which its window shows.
		/// </summary>
		public static event Action<string> Printed;

		public static void Print(string line)
		{
			Console.WriteLine(line);
			if (Printed != null) Printed(line);
		}
	}

	/// <summary>
	/// The plug-in's texts file: "[section]" lines, each followed by "key=text" lines.
	/// </summary>
	public class Language
	{
		private readonly Dictionary<string, List<KeyValuePair<string, string>>> sections = new Dictionary<string, List<KeyValuePair<string, string>>>();

		public Language(string file)
		{
			List<KeyValuePair<string, string>> section = null;
			foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()))
			{
				int equals = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
					sections[line.Substring(1, line.Length - 2)] = section = new List<KeyValuePair<string, string>>();
				else if (equals > 0 && section != null)
					section.Add(new KeyValuePair<string, string>(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim()));
			}
		}

		/// <summary>
		/// The section's keys and texts in the file's order; none where the file lacks it.
		/// </summary>
		public IList<KeyValuePair<string, string>> Section(string module)
		{
			List<KeyValuePair<string, string>> section;
			return sections.TryGetValue(module, out section) ? section : new List<KeyValuePair<string, string>>();
		}

		/// <summary>
		/// A key that the file lacks gives the key itself.
		/// </summary>
		public string GetLanguageString(string module, string key)
		{
			foreach (KeyValuePair<string, string> entry in Section(module))
				if (entry.Key == key) return entry.Value;
			return key;
		}

		/// <summary>
		/// The key's text followed by the parameters that are not empty.
		/// </summary>
		internal string Describe(string module, string key, string[] parameter)
		{
			return string.Join(" ", new[] { GetLanguageString(module, key) }.Concat(parameter.Where(p => p.Length > 0)));
		}
	}
}

namespace BelneVel.KRCModel.Units
{
	// The plug-in names this namespace in using directives only.
	internal class Unit
	{
	}
}

namespace BelneVel.KRCModel.Commands
{
	public class EnableModulProcEventArgs : EventArgs
	{
		public EnableModulProcEventArgs(string module, int number, bool enable)
		{
			Module = module;
			Number = number;
			Enable = enable;
		}
		public string Module { get; private set; }
		public int Number { get; private set; }
		public bool Enable { get; private set; }
	}

	public class CommandHandler
	{
		public readonly List<EnableModulProcEventArgs> ModulProcs = new List<EnableModulProcEventArgs>();

		public void EnableModulProc(object sender, EnableModulProcEventArgs e)
		{
			ModulProcs.Add(e);
			HostModel.Print("EnableModulProc " + e.Module + " " + e.Number + " " + e.Enable);
		}
	}
}

namespace BelneVel.KRCModel.Messages
{
	public class MessageData
	{
		public enum MessageTypes { Info, State, Quit }

		public MessageData(MessageTypes type, string source, int number, string module, string key, string[] parameter)
		{
			Type = type;
			Source = source;
			Number = number;
			Module = module;
			Key = key;
			Parameter = parameter;
		}
		public MessageTypes Type { get; private set; }
		public string Source { get; private set; }
		public int Number { get; private set; }
		public string Module { get; private set; }
		public string Key { get; private set; }
		public string[] Parameter { get; private set; }
	}

	/// <summary>
	/// A message that waits for one of its answers, which stand as its parameters.
	/// </summary>
	public class DialogData : MessageData
	{
		public DialogData(string source, int number, string module, string key, string[] answers)
			: base(MessageTypes.Quit, source, number, module, key, answers)
		{
		}
	}

	public class MessageHandler
	{
		private readonly Language language;
		public readonly List<MessageData> Added = new List<MessageData>();

		public MessageHandler(Language language)
		{
			this.language = language;
		}

		public MessageData CreateMessage(MessageData.MessageTypes type, string source, int number, string module, string key, string[] parameter, bool[] paramInDB, DateTime time)
		{
			return CreateMessage(type, source, number, module, key, parameter);
		}

		public MessageData CreateMessage(MessageData.MessageTypes type, string source, int number, string module, string key, string[] parameter)
		{
			return new MessageData(type, source, number, module, key, parameter);
		}

		public DialogData CreateDialog(string source, int number, string module, string key, string[] answers)
		{
			return new DialogData(source, number, module, key, answers);
		}

		public MessageData Add(MessageData message)
		{
			Added.Add(message);
			HostModel.Print((message is DialogData ? "Dialog" : message.Type.ToString()) + " " + message.Source + " " + message.Number + ": " + language.Describe(message.Module, message.Key, message.Parameter));
			return message;
		}
	}
}

namespace BelneVel.KRCModel.LogBook
{
	public class LogData
	{
		public enum LogClasses { user }
		public enum LogTypes { CreationRight }

		public LogData(LogClasses logClass, LogTypes type, string source, uint number, string module, string key, string[] parameter)
		{
			LogClass = logClass;
			Source = source;
			Number = number;
			Module = module;
			Key = key;
			Parameter = parameter;
		}
		public LogClasses LogClass { get; private set; }
		public string Source { get; private set; }
		public uint Number { get; private set; }
		public string Module { get; private set; }
		public string Key { get; private set; }
		public string[] Parameter { get; private set; }
	}

	public class LogBookHandler
	{
		private readonly Language language;
		public readonly List<LogData> Added = new List<LogData>();

		public LogBookHandler(Language language)
		{
			this.language = language;
		}

		public LogData CreateLog(LogData.LogClasses logClass, LogData.LogTypes type, string source, uint number, string module, string key, string[] parameter)
		{
			return new LogData(logClass, type, source, number, module, key, parameter);
		}

		public LogData CreateLog(LogData.LogClasses logClass, LogData.LogTypes type, string source, uint number, string module, string key, string dbShortKey, string[] parameter, bool[] paramInDB, string user, string info, DateTime time)
		{
			return CreateLog(logClass, type, source, number, module, key, parameter);
		}

		public void Add(LogData log)
		{
			Added.Add(log);
			HostModel.Print("Log " + log.LogClass + " " + log.Source + " " + log.Number + ": " + language.Describe(log.Module, log.Key, log.Parameter));
		}
	}
}
