using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Calibration.Configuration
{
	/// <summary>
	/// Сложная конфигурация прибора XML
	/// </summary>
	public class ConfigurationCaseProviderXML : IConfigurationCaseProvider
	{
		/// <summary>
		///  Читать конфигурацию
		/// </summary>
		/// <param name="filePath">Путь к файлу</param>
		public ConfigurationCase ReadConfiguration(string filePath)
		{
			// FileMode.Open: the file must already exist. Here the metadata is read from the root
			// element's attributes, not from a separate line.
			using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				XmlSerializer xSer = new XmlSerializer(typeof(ConfigurationCase), ConfigurationCase.KnownType);
				ConfigurationCase conf = xSer.Deserialize(stream) as ConfigurationCase;
				conf.ReferenceInit();
				if (!string.IsNullOrEmpty(conf.Tooltip))
				{
					// Undoes the newline-to-'|' swap made by WriteConfiguration.
					conf.Tooltip = conf.Tooltip.Replace('|', '\n');
				}
				return conf;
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
			// Changes data.Tooltip for the write and restores it afterwards.
			// FileMode.Create truncates an existing file.
			string tooltip = data.Tooltip;
			if (!string.IsNullOrEmpty(data.Tooltip))
			{
				data.Tooltip = data.Tooltip.Replace('\n', '|');
			}
			try
			{
				using (FileStream stream = new FileStream(filePath, FileMode.Create))
				{
					XmlSerializer xSer = new XmlSerializer(typeof(ConfigurationCase), ConfigurationCase.KnownType);
					xSer.Serialize(stream, data);
				}
			}
			finally
			{
				data.Tooltip = tooltip;
			}
		}
		/// <summary>
		/// Считывание метаданных
		/// </summary>
		/// <param name="filePath">путь к файлу</param>
		/// <returns></returns>
		public ConfigurationCaseMetadata ReadMetaData(string filePath)
		{
			ConfigurationCaseMetadata metaData = new ConfigurationCaseMetadata();
			using (var stream = new FileInfo(filePath).OpenRead())
			{
				using (StreamReader reader = new StreamReader(stream))
				{
					string date = null;
					for (int i = 0; i < 2; i++)
					{
						date = reader.ReadLine();
					}
					//Считываем атрибуты на 2 строке
					var nameMach = Regex.Match(date, "Name=\"(.*?)\"", RegexOptions.None);
					if (nameMach.Success)
						metaData.Name = WebUtility.HtmlDecode(nameMach.Groups[1].Value);
					var tooltMach = Regex.Match(date, "Tooltip=\"(.*?)\"", RegexOptions.None);
					if (tooltMach.Success)
						metaData.Tooltip = WebUtility.HtmlDecode(tooltMach.Groups[1].Value).Replace('|', '\n');
					var protocolMatch = Regex.Match(date, "Protocol=\"(.*?)\"", RegexOptions.None);
					if (protocolMatch.Success)
						metaData.ProtocolType = protocolMatch.Groups[1].Value;
					var devMatch = Regex.Match(date, "Dev=\"(.*?)\"", RegexOptions.None);
					if (devMatch.Success)
						metaData.Dev = WebUtility.HtmlDecode(devMatch.Groups[1].Value);
					// Order stays 500 if the attribute is missing or not an integer. Description
					// and Type are not read and keep their defaults.
					var orderMatch = Regex.Match(date, "Order=\"(.*?)\"", RegexOptions.None);
					if (orderMatch.Success)
						if (Int32.TryParse(orderMatch.Groups[1].Value, out int order))
							metaData.Order = order;
				}
			}
			return metaData;
		}

		/// <summary>
		/// Считывание метаданных из строк (для XML не поддерживается)
		/// </summary>
		/// <param name="data">строки данных</param>
		/// <returns></returns>
		public ConfigurationCaseMetadata ReadMetaData(IEnumerable<string> data)
		{
			// XML files are read only from a path.
			throw new NotSupportedException();
		}
		/// <summary>
		/// Считывание конфигурации из строк (для XML не поддерживается)
		/// </summary>
		/// <param name="data">строки данных</param>
		/// <returns></returns>
		public ConfigurationCase ReadConfiguration(IEnumerable<string> data)
		{
			throw new NotSupportedException();
		}
	}
}
