namespace BelneVel.CheckingPosCorrection.XML
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	/// <summary>
	/// Keeps a plug-in's config as XML in a file named after the plug-in, beside its assembly.
	/// </summary>
	public class UserConfigSerializer
	{
		private static string FileName(object plugIn)
		{
			Type type = plugIn.GetType();
			return Path.Combine(Path.GetDirectoryName(type.Assembly.Location), type.Name + ".xml");
		}

		public void Serialize(object plugIn, object config)
		{
			using (StreamWriter writer = new StreamWriter(FileName(plugIn)))
				new XmlSerializer(config.GetType()).Serialize(writer, config);
		}

		/// <summary>
		/// Throws when the file is missing or unreadable.
		/// </summary>
		public object Deserialize(object plugIn, Type type)
		{
			using (StreamReader reader = new StreamReader(FileName(plugIn)))
				return new XmlSerializer(type).Deserialize(reader);
		}
	}
}
