/*
 * Provides static shortcuts to the model's message list and logbook. krcModel must be assigned
 * before any call. Every message and log entry is stamped with sourceName and MessagesModuleName.
 * Each one passes the Messages id twice, as its number and as its name, the name serving as the
 * text key. Creating an entry and adding it are separate steps. The Send and Show methods do both.
 */
using BelneVel;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Units;
using BelneVel.KRCModel.LogBook;

using System;

namespace BelneVel.CheckingPosCorrection
{
	internal sealed class MessageHelper
	{
		internal static IKRCModel krcModel;
		public static string sourceName = "CheckPos";
		public static string MessagesModuleName="CheckPos";


		#region Primitive messages

		/// <summary>
		/// ParamInDB runs parallel to parameter, one flag per entry.
		/// </summary>
		internal static MessageData CreateInfo(Messages id,bool[] ParamInDB,params string[] parameter) 
		{
			return krcModel.Messages.CreateMessage(MessageData.MessageTypes.Info,sourceName,(int)id,MessagesModuleName,id.ToString(),parameter,ParamInDB,DateTime.Now);
		}

		/// <summary>
		/// Every parameter of a state message is flagged true.
		/// </summary>
		internal static MessageData CreateState(Messages id,params string[] parameter) 
		{
			bool[] tmp=new bool[parameter.Length];
			for (int i=0;i<parameter.Length;i++) tmp[i] = true;
			return krcModel.Messages.CreateMessage(MessageData.MessageTypes.State,sourceName,(int)id,MessagesModuleName,id.ToString(),parameter,tmp,DateTime.Now);
		}

		/// <summary>
		/// Acknowledgement messages are created without per-parameter flags or a timestamp.
		/// </summary>
		internal static MessageData CreateQuitt(Messages id,params string[] parameter) 
		{
			return krcModel.Messages.CreateMessage(MessageData.MessageTypes.Quit,sourceName,(int)id,MessagesModuleName,id.ToString(),parameter);
		}

		internal static DialogData CreateDialog(Messages id,params string[] answers) 
		{
			return krcModel.Messages.CreateDialog(sourceName,(int)id,MessagesModuleName,id.ToString(),answers);
		}

		internal static LogData CreateLog(Messages id,params string[] parameter) {
			return krcModel.LogBook.CreateLog(LogData.LogClasses.user,LogData.LogTypes.CreationRight,sourceName,(uint)id,MessagesModuleName,id.ToString(),parameter);
		}

		/// <summary>
		/// Fills every flag with AllParamsInDB. For example, two parameters with AllParamsInDB
		/// false give {false, false}. dbShortKey is passed alongside the id name.
		/// </summary>
		internal static LogData CreateLog(Messages id,string dbShortKey,bool AllParamsInDB,params string[] parameter) {
			bool[] tmp=new bool[parameter.Length];
			for (int i=0;i<parameter.Length;i++) tmp[i] = AllParamsInDB;
			return krcModel.LogBook.CreateLog(LogData.LogClasses.user, LogData.LogTypes.CreationRight,sourceName,(uint)id,MessagesModuleName,id.ToString(), dbShortKey, parameter,tmp,"","",System.DateTime.Now);
		}

		#endregion

		internal static DialogData ShowDialog(Messages id,params string[] answers) 
		{
			return (DialogData)krcModel.Messages.Add(CreateDialog(id, answers));
		}
		/// <summary>
		/// Any failure, in posting the message or in writing the log, is swallowed. When posting
		/// fails, no log entry is written.
		/// </summary>
		internal static void SendInfo(Messages id, bool WriteLogFile, bool AllParamsInDB, params string[] parameter)
		{
			try
			{
				bool[] tmp=new bool[parameter.Length];
				for (int i=0;i<parameter.Length;i++) tmp[i] = AllParamsInDB;
				krcModel.Messages.Add(CreateInfo(id,tmp,parameter));
				if (WriteLogFile) WriteLog(id,parameter);
			}
			catch{}
		}
		/// <summary>
		/// This overload has no try block, so failures propagate to the caller, for example when
		/// krcModel is still unset.
		/// </summary>
		internal static void SendInfo(Messages id,params string[] parameter)
		{
			bool[] tmp=new bool[parameter.Length];
			for (int i=0;i<parameter.Length;i++) tmp[i] = true;
			krcModel.Messages.Add(CreateInfo(id,tmp,parameter));
		}

		internal static void SendError(KRCException ex) 
		{
			krcModel.Messages.Add(ex.MessageData);
		}

		/// <summary>
		/// Returns the message as added to the list, so the caller can keep a reference to that
		/// state message.
		/// </summary>
		internal static MessageData SendState(Messages id,params string[] parameter)
		{
			return krcModel.Messages.Add(CreateState(id,parameter));
		}

		/// <summary>
		/// Failures are only traced, with the parameters joined as "a, b".
		/// </summary>
		internal static void WriteLog(Messages id,params string[] parameter) 
		{
			try
			{
				krcModel.LogBook.Add(CreateLog(id,parameter));
			}
			catch (Exception ex)
			{
				if (TraceSwitches.CartDistTrace.TraceError) 
					System.Diagnostics.Trace.WriteLine("LogMessage: " + id.ToString() + " Params: " + string.Join(", ", parameter) + "; MSG: " + ex.Message, "CheckingPosCorrection -> ERROR in WriteLog");
			}
		}
	}
}
