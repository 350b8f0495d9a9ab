/*
 * Splits the joined archive bytes into records, one per ReadFields call. Each record has four
 * bytes of time converted by DateTimeConveter, then one skipped byte, then text fields in code
 * page 1251, each ended by ';' or '\n'. A record ends when a '\r' stands where the next field
 * would start, or at the end of the stream. IsEndOfData tells the caller when to stop calling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Converters;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ArchiveLornetraParserVersion1 : IArchiveParser
    {
        private const byte EndOfLine = (byte)'\r';
        private const byte EndOfFields = (byte)'\n';
        private const byte Delimeter = (byte)';';
        private const int TimeLength = 4;

        private readonly Encoding _encoding;
        private readonly DateTimeConveter _timeConverter = new DateTimeConveter(TimeLength);

        public ArchiveLornetraParserVersion1()
        {
            _encoding = Encoding.GetEncoding(1251);
        }

        public object[] ReadFields(Stream stream)
        {
            var fields = new List<object>();

            var timeData = new byte[TimeLength];

            stream.Read(timeData, 0, TimeLength);

            var time = _timeConverter.Convert(timeData);

            fields.Add(time);

            stream.Seek(1, SeekOrigin.Current);

            // Reads up to two bytes to test for the record end. A '\r' stops the loop after one
            // byte and leaves it consumed; otherwise both bytes are stepped back. After the time,
            // "1A;0A00;1\n\r" yields "1A", "0A00" and "1".
            while (stream.ReadByte() != EndOfLine && stream.ReadByte() != -1)
            {
                stream.Position -= 2;

                var startLine = stream.Position;

                int b;
                do
                {
                    b = stream.ReadByte();
                } while (b != Delimeter && b!= EndOfFields && b != -1);
                if (b != -1)
                {
                    stream.Position--;
                }

                var stopLine = stream.Position;

                var fieldLength = stopLine - startLine;

                // An empty field, as between ";;", throws instead of yielding an empty string.
                if (fieldLength <= 0)
                {
                    throw new ArgumentException(string.Format("{0}.{1} {2} = 0", nameof(ArchiveLornetraParserVersion1), nameof(ReadFields), nameof(fieldLength)));
                }

                var splitLineData = new byte[fieldLength];

                // The field is read again from its start, and then its delimiter is skipped.
                stream.Seek(startLine, SeekOrigin.Begin);
                stream.Read(splitLineData, 0, (int) fieldLength);
                stream.Seek(1, SeekOrigin.Current);

                var fieldValue = _encoding.GetString(splitLineData);

                fields.Add(fieldValue);
            }

            return fields.ToArray();
        }

        public bool IsEndOfData(Stream stream)
        {
            return stream.Position >= stream.Length;
        }
    }
}
