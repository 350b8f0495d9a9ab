/*
 * Locates containers inside a working program image. ContainersOffsets reads an Int32 file count
 * at byte 16 and walks container records from byte 20. Each record starts with an Int32 id and an
 * Int32 length that covers the whole container. The method returns a lookup from id to start
 * offsets, and GetContainer then copies one container, header included, from such an offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerVersion1 : IContainerStrategy
    {
        public ILookup<int, int> ContainersOffsets(byte[] workingProgram)
        {
            var offsetSize = new List<Tuple<int, int>>();
            var fileCount = BitConverter.ToInt32(workingProgram.Skip(16).Take(4).ToArray(), 0);
            var offset = 20;

            for (var i = 0; i < fileCount; i++)
            {
                // A record (id and length, 8 bytes) or a container outside the program is rejected.
                if (offset < 0 || offset > workingProgram.Length - 8)
                {
                    throw new ArgumentException();
                }
                var id = BitConverter.ToInt32(workingProgram.Skip(offset).Take(4).ToArray(), 0);
                var fileLenght = BitConverter.ToInt32(workingProgram.Skip(offset + 4).Take(4).ToArray(), 0);
                // A non-positive length is rejected, which also keeps the offset growing, and so
                // is a length that runs past the end of the program.
                if (fileLenght <= 0 || fileLenght > workingProgram.Length - offset)
                {
                    throw new ArgumentException();
                }
                offsetSize.Add(new Tuple<int, int>(id, offset));
                // A first container at 20 with length 100 puts the next one at 120.
                offset += fileLenght;
            }

            // Repeated ids keep all their offsets, in program order.
            return offsetSize.ToLookup(container => container.Item1, container => container.Item2);
        }

        public byte[] GetContainer(byte[] workingProgram, int offset)
        {
            var currentPosition = offset;
            // The length is read again at offset + 4 and the copy starts at offset, so the
            // returned bytes include the id and length; Take stops at the end of the array.
            var lenght = BitConverter.ToInt32(workingProgram.Skip(currentPosition + 4).Take(4).ToArray(), 0);
            return workingProgram.Skip(currentPosition).Take(lenght).ToArray();
        }
    }
}
