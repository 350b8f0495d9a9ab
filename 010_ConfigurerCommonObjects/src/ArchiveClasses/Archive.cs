/*
 * Holds a device archive as rows of parameter values keyed by timestamp, and turns it into a CSV
 * byte array. The constructor copies the entries into a SortedDictionary, so rows come out in
 * ascending time order. SerializeArchive calls CreateCsvFile and then encodes the text as UTF-8
 * with a byte-order mark in front. Each row is a timestamp cell followed by a value cell and a
 * quality cell for every name in AllParameters. Cells are split by the current culture's list
 * separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using FenleLix.Localization.Properties;

namespace Configurer.CommonObjects.ArchiveClasses
{
    public class Archive
    {
        /// <summary>
        /// Written into the quality cell when a timestamp has no entry for a parameter.
        /// </summary>
        private const string NoValue = "UNDEFINED";

        public const string GeneralGood = "GOOD";
        /// <summary>
        /// ArchiveValue clears the stored value when its commentary equals this mark.
        /// </summary>
        public const string GeneralBad = "BAD";

        /// <summary>
        /// Read once per instance from the current culture, for example "," under en-US and ";"
        /// under many European cultures.
        /// </summary>
        private readonly string _csvDelimeter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        public Archive(IReadOnlyList<string> allParameters, IDictionary<DateTime, ICollection<ArchiveValue>> values,
            string source)
        {
            AllParameters = allParameters;
            Values = new SortedDictionary<DateTime, ICollection<ArchiveValue>>(values);
            Source = source;
        }

        public IReadOnlyList<string> AllParameters { get; }
        public IDictionary<DateTime, ICollection<ArchiveValue>> Values { get; } 
        public string Source { get; }

        public byte[] SerializeArchive()
        {
            var csvContent = CreateCsvFile();
            byte[] archiveContent = Encoding.UTF8.GetBytes(csvContent);

            // The three-byte UTF-8 byte-order mark goes ahead of the content.
            return Encoding.UTF8.GetPreamble().Concat(archiveContent).ToArray();
        }

        private string CreateCsvFile()
        {
            var sb = new StringBuilder();

            var titleBuilder = new StringBuilder();
            titleBuilder.Append(string.Format("{0}{1}", Resources.DateTime, _csvDelimeter));

            foreach (var parameter in AllParameters)
            {
                // Each parameter adds two header cells. For "P1" with separator ";" this gives
                // "P1.<Value>;P1.<Quality>;", and each of those cells ends with a separator.
                titleBuilder.Append(string.Format("{0}.{1}{2}{3}.{4}{5}",
                    parameter, Resources.Value, _csvDelimeter,
                    parameter, Resources.ArchiveQuality, _csvDelimeter));
            }

            sb.AppendLine(titleBuilder.ToString());

            foreach (var dateTime in Values.Keys)
            {
                var lineBuilder = new StringBuilder();
                lineBuilder.Append(string.Format("{0}{1}", dateTime, _csvDelimeter));
                foreach (var parameter in AllParameters)
                {
                    // Only the first entry with a matching name is used, and any later duplicates
                    // for the same timestamp are ignored.
                    var parameterValue = Values[dateTime].FirstOrDefault(par => par.Name == parameter);

                    // A missing parameter still takes two cells, an empty value and UNDEFINED, so
                    // every row has as many columns as the header. An example row is
                    // "t;;UNDEFINED;".
                    lineBuilder.Append(parameterValue == null
                            ? string.Format("{0}{1}{2}", _csvDelimeter, NoValue, _csvDelimeter)
                            : string.Format("{0}{1}{2}{3}", parameterValue.Value, _csvDelimeter, parameterValue.Commentary, _csvDelimeter));
                }

                sb.AppendLine(lineBuilder.ToString());
            }
            return sb.ToString();
        }
    }
}
