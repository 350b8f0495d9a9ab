/*
 * Converts fixed-length text fields with a code page chosen from the current culture's two-letter
 * language name. A language with no table entry falls back to code page 1251. Both directions
 * choose the page the same way, so reading and writing use one page only while the culture stays
 * the same.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using FenleLix.Localization.Properties;
using Jalmenex.Common.Tools.Extensions;
using Config = Jalmenex.Configuration.Config;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class StringConverter : BaseSimpleTypeConverter
    {
        [DataMember]
        private readonly int _dataLength;

        private const string NullTerminatedChar = "\0";

        public StringConverter(int dataLength)
        {
            _dataLength = dataLength;
        }

        public override object Convert(byte[] rawValue)
        {
            int encodingPageNumber;
            try
            {
                encodingPageNumber = Helpers.SupportedLanguages.LanguageToModificator[CultureInfo.CurrentCulture.TwoLetterISOLanguageName].TableCode;
            }
            catch (KeyNotFoundException)
            {
                encodingPageNumber = 1251;
            }

            // The decoded text goes through ReplaceAll against Config.InvalidCharachters with an
            // empty replacement.
            return Encoding.GetEncoding(encodingPageNumber)
                .GetString(rawValue.ToArray())
                .ReplaceAll(Config.InvalidCharachters, "");
        }

        public override byte[] ConvertBack(object value)
        {
            int encodingPageNumber;
            try
            {
                encodingPageNumber = Helpers.SupportedLanguages.LanguageToModificator[CultureInfo.CurrentCulture.TwoLetterISOLanguageName].TableCode;
            }
            catch (KeyNotFoundException)
            {
                encodingPageNumber = 1251;
            }

            var bytes = Encoding.GetEncoding(encodingPageNumber).GetBytes((string)value);
            // A shorter encoding is padded with zero bytes up to _dataLength, so a 3-byte encoding
            // with length 16 gets 13 zeros. Encodings of _dataLength bytes or more are returned as
            // they are.
            if (bytes.Length < _dataLength)
            {
                var rightZeroBytes = new byte[_dataLength - bytes.Length];
                for (var i = 0; i < rightZeroBytes.Length; i++)
                {
                    rightZeroBytes[i] = 0;
                }
                bytes = bytes.Concat(rightZeroBytes).ToArray();
            }
            return bytes;
        }

        /// <summary>
        /// A length of 16 bytes is shown as the string type label followed by 128.
        /// </summary>
        public override string ValueType => string.Format("{0} {1}", Resources.ConfigurationProtocol_StringValueType, _dataLength*8);
    }
}
