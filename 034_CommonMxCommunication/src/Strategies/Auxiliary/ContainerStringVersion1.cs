/*
 * Reads a storage container's string area: an Int16 size at offset, then that many bytes of
 * zero-terminated strings decoded with code page 1251. The result keeps the size in StringAreaSize
 * so a caller can step past the area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerStringVersion1 : IContainerStringStrategy
    {
        public StructContainerStringCollection ReadContainerStrings(byte[] storageContainer, int offset)
        {
            var taskSubstring = storageContainer.Skip(offset).ToArray();

            var nameSpaceSize = BitConverter.ToInt16(taskSubstring.Take(2).ToArray(), 0);
            taskSubstring = taskSubstring.Skip(2).Take(nameSpaceSize).ToArray();

            var buffer = new List<byte>();
            var taskNamespace = new StructContainerStringCollection
            {
                StringAreaSize = nameSpaceSize,
                Strings = new List<string>()
            };

            // Each zero byte ends one string, so two zeros in a row yield an empty string. Bytes
            // after the last zero are dropped. Size 6 with "AB\0C\0\0" gives "AB", "C" and "".
            for (var i = 0; i < nameSpaceSize; i++)
            {
                if (taskSubstring[i] != 0x00)
                {
                    buffer.Add(taskSubstring[i]);
                }
                else
                {
                    var readedString = Encoding.GetEncoding(1251).GetString(buffer.ToArray());
                    taskNamespace.Strings.Add(readedString);
                    buffer.Clear();
                }
            }

            return taskNamespace;
        }
    }
}
