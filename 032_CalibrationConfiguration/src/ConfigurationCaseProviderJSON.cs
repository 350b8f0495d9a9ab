/*
 * Stores a device configuration as a three-line text file: a signature line, a JSON line of
 * metadata, and a JSON line of the configuration body, each written with
 * DataContractJsonSerializer. Newlines in the tooltip become '|' on write and go back to newlines
 * on read, so the metadata stays on one line. A full read deserializes the body with
 * ConfigurationCase.KnownType, copies the metadata onto it (those fields are ignored by the body's
 * data contract), then calls ReferenceInit. The string-sequence overloads do the same on lines
 * already read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Calibration.Configuration
{
	/// <summary>
	/// Сложная конфигурация прибора JSON
	/// </summary>
	public class ConfigurationCaseProviderJSON : IConfigurationCaseProvider
	{
		/// <summary>
		///  Обозначение типа конфигурации
		/// </summary>
		public const string Identity = "scenario";
		/// <summary>
		/// Прочитать конфигурацию
		/// </summary>
		/// <param name="filePath">путь к файлу</param>
		/// <returns></returns>
		public ConfigurationCase ReadConfiguration(string filePath)
		{
			using (var f = new FileInfo(filePath).OpenRead())
			{
				using (StreamReader reader = new StreamReader(f))
				{
					string date = null;
					// Reads two lines and keeps only the second; the first is the signature line.
					for (int i = 0; i < 2; i++)
					{
						date = reader.ReadLine();
					}
					ConfigurationCaseMetadata metadata = DeserializeJson(date, typeof(ConfigurationCaseMetadata), null) as ConfigurationCaseMetadata;
					if (!string.IsNullOrEmpty(metadata.Tooltip))
					{
						// Undoes the write-side encoding, e.g. "a|b" becomes "a\nb".
						metadata.Tooltip = metadata.Tooltip.Replace('|', '\n');
					}
					// The third line holds the configuration body.
					date = reader.ReadLine();
					ConfigurationCase conf = DeserializeJson(date, typeof(ConfigurationCase), ConfigurationCase.KnownType) as ConfigurationCase;
					//Копируем метаданные
					conf.Name = metadata.Name;
					conf.Dev = metadata.Dev;
					conf.Description = metadata.Description;
					conf.Order = metadata.Order;
					conf.ProtocolType = metadata.ProtocolType;
					conf.Type = metadata.Type;
					conf.Tooltip = metadata.Tooltip;
					// Must run after the metadata copy and deserialization; it resolves each
					// catalog's Guid reference to a device or parameter. It calls First on the
					// CalibrationService list, so Services needs at least one CalibrationService.
					conf.ReferenceInit();
					return conf;
				}
			}
		}
		/// <summary>
		/// Запись конфигурации
		/// </summary>
		/// <param name="filePath">путь к файлу</param>
		/// <param name="metadata">метаданные</param>
		/// <param name="data">данные</param>
		public void WriteConfiguration(string filePath, ConfigurationCaseMetadata metadata, ConfigurationCase data)
		{
			if (!string.IsNullOrEmpty(metadata.Tooltip))
			{
				// Changes the caller's metadata object itself, so it keeps the '|' form after this
				// call.
				metadata.Tooltip = metadata.Tooltip.Replace('\n', '|');
			}
			string sgnt = Identity;
			string meta = SerializeJson(metadata, null);
			string sdata = SerializeJson(data, ConfigurationCase.KnownType);
			var f = new FileInfo(filePath);
			// Creates the target directory if it does not exist; WriteAllLines then overwrites any
			// existing file.
			f.Directory.Create();
			// Order matters: the readers expect signature, metadata, then body.
			File.WriteAllLines(f.FullName, new[] { sgnt, meta, sdata });
		}
		/// <summary>
		/// Считать метаданные конфигурации
		/// </summary>
		/// <param name="filePath">путь к файлу</param>
		/// <returns></returns>
		public ConfigurationCaseMetadata ReadMetaData(string filePath)
		{
			using (var f = new FileInfo(filePath).OpenRead())
			{
				using (StreamReader reader = new StreamReader(f))
				{
					string date = null;
					for (int i = 0; i < 2; i++)
					{
						date = reader.ReadLine();
					}
					ConfigurationCaseMetadata metadata = DeserializeJson(date, typeof(ConfigurationCaseMetadata), null) as ConfigurationCaseMetadata;
					if (!string.IsNullOrEmpty(metadata.Tooltip))
					{
						metadata.Tooltip = metadata.Tooltip.Replace('|', '\n');
					}
					return metadata;
				}
			}
		}
		/// <summary>
		/// Считать метаданные конфигурации
		/// </summary>
		/// <param name="date">итератор основных данных (можно использовать результат ReadProt например)</param>
		/// <returns></returns>
		public ConfigurationCaseMetadata ReadMetaData(IEnumerable<string> date)
		{
			// Takes the second element, so the sequence needs at least two lines.
			ConfigurationCaseMetadata metadata = DeserializeJson(date.Skip(1).First(), typeof(ConfigurationCaseMetadata), null) as ConfigurationCaseMetadata;
			if (!string.IsNullOrEmpty(metadata.Tooltip))
			{
				metadata.Tooltip = metadata.Tooltip.Replace('|', '\n');
			}
			return metadata;
		}

		/// <summary>
		/// Считать конфигурацию
		/// </summary>
		/// <param name="date">итератор основных данных (можно использовать результат ReadProt например)</param>
		/// <returns></returns>
		public ConfigurationCase ReadConfiguration(IEnumerable<string> date)
		{
			ConfigurationCaseMetadata metadata = DeserializeJson(date.Skip(1).First(), typeof(ConfigurationCaseMetadata), null) as ConfigurationCaseMetadata;
			if (!string.IsNullOrEmpty(metadata.Tooltip))
			{
				metadata.Tooltip = metadata.Tooltip.Replace('|', '\n');
			}
			// Enumerates the sequence again from the start, so it must be re-enumerable and hold
			// at least three lines.
			ConfigurationCase conf = DeserializeJson(date.Skip(2).First(), typeof(ConfigurationCase), ConfigurationCase.KnownType) as ConfigurationCase;
			//Копируем метаданные
			conf.Name = metadata.Name;
			conf.Dev = metadata.Dev;
			conf.Description = metadata.Description;
			conf.Order = metadata.Order;
			conf.ProtocolType = metadata.ProtocolType;
			conf.Type = metadata.Type;
			conf.Tooltip = metadata.Tooltip;
			conf.ReferenceInit();
			return conf;
		}
		/// <summary>
		///  Сериализует объект JSON
		/// </summary>
		/// <param name="obj">объект</param>
		/// <param name="knownTypes">известные сериализатору типы объекта</param>
		public static string SerializeJson(object obj, System.Type[] knownTypes)
		{
			using (var stream = new MemoryStream())
			{
				// Uses the runtime type, so a subclass passed as obj is written with its own
				// contract.
				DataContractJsonSerializer js = new DataContractJsonSerializer(obj.GetType(), knownTypes);
				js.WriteObject(stream, obj);
				// Rewinds the stream, which is at its end after WriteObject.
				stream.Position = 0;
				using (var streamReader = new StreamReader(stream))
				{
					return streamReader.ReadToEnd();
				}
			}
		}
		/// <summary>
		/// Десериализует json
		/// </summary>
		/// <param name="json">объект</param>
		/// <param name="type"> Тип объекта</param>
		/// <param name="knownTypes">известные сериализатору типы объекта</param>
		public static object DeserializeJson(string json, System.Type type, System.Type[] knownTypes)
		{
			// Encodes as UTF-8, matching what SerializeJson produces by default.
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
			{
				DataContractJsonSerializer js = new DataContractJsonSerializer(type, knownTypes);
				return js.ReadObject(stream);
			}
		}
	}
}
