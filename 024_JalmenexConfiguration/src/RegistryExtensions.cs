using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace Jalmenex.Configuration
{
	public static class RegistryExtensions
	{
		/// <summary>
		/// Достает значение из реестра вида REG_SZ, позволяет получить правильный вариант под определенную win версию
		/// </summary>
		/// <param name="view">Версия(64 или 32 битная)</param>
		/// <param name="regPath">PATH</param>
		/// <param name="valueName">Имя переменной которую вы хотите получить</param>
		/// <param name="hive">Раздел реестра</param>
		public static object GetRegValue(RegistryView view, string regPath, string valueName = "", RegistryHive hive = RegistryHive.LocalMachine)
		{
			// Each ?. stops at the first null, so a missing key or value returns null instead of
			// throwing; an empty valueName reads the key's default value.
			using (var baseKey = RegistryKey.OpenBaseKey(hive, view))
			using (var subKey = baseKey?.OpenSubKey(regPath))
			{
				return subKey?.GetValue(valueName);
			}
		}

		/// <summary>
		/// Достает значение из реестра вида REG_SZ. Сперва пробует получить значение для 64-битной системы, потом для 32-битной
		/// </summary>
		/// <param name="regPath">PATH</param>
		/// <param name="valueName">Имя переменной которую вы хотите получить</param>
		/// <param name="hive">Раздел реестра</param>
		public static object GetRegValue(string regPath, string valueName = "", RegistryHive hive = RegistryHive.LocalMachine) 
		{
			// Only a null result falls through to the 32-bit view, so a value found in the 64-bit
			// view is returned even when it is empty.
			return GetRegValue(RegistryView.Registry64, regPath, valueName, hive) 
				?? GetRegValue(RegistryView.Registry32, regPath, valueName, hive);
		}
	}
}
