/*
 * Holds shared application settings: a fixed project version of 1.0, a log folder path built from
 * the locations in Default, and a lazily built set of control characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

// ReSharper disable InconsistentNaming

namespace Jalmenex.Configuration
{
    public static class Config
    {
        public static Version CurrentProjectVersion
        {
            get
            {
                return new Version(1, 0);
            }
        }
        public static string LoggingPath
        {
            get
            {
                return Path.Combine(Default.ProgramDataPath, Default.AppDataPath, Default.LogDataPath);
            }
        }

        private static char[] _invalidCharachters;
        public static char[] InvalidCharachters
        {
            get
            {
                if (_invalidCharachters == null)
                {
                    var invalidChar = new List<char>();
                    // Collects codes 0 through 31 except 10, the line feed, so 31 characters
                    // result; tab and carriage return stay in the set.
                    for (int i = 0; i < 32; i++)
                        if (i != 10)
                            invalidChar.Add((char)i);
                    _invalidCharachters = invalidChar.ToArray();
                }

                return _invalidCharachters;
            }
        }
    }
}
