using System;
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;

namespace CommonMxCommunication.Strategies
{
    /// <summary>
    /// класс для чтения версии устройства 1.
    /// Содержит метод GetMxRawDevice. 
    /// Инициалищация переменных.
    /// Методы: GetStorageContainer, GetProgramContainersIds, ContainersOffsets, ReadConfiguration
    /// </summary>
    class DeviceReaderVersion1 : IDeviceProgramReaderStrategy
    {
        /// <summary>
        /// Key is the container id, value is the container's byte offset in the program; one id may
        /// map to several offsets.
        /// </summary>
        private ILookup<int, int> _containers;
        private const int StorageContainerId = 2;
        
        public MxRawDevice GetMxRawDevice(byte[] workingProgram)
        {
            // GetStorageContainer and GetProgramContainersIds both read this lookup, so it has to
            // be filled before either runs.
            _containers = ContainersOffsets(workingProgram);
            return new MxRawDevice(
                    programm: workingProgram,
                    storageContainer: GetStorageContainer(workingProgram),
                    programContainersIds: GetProgramContainersIds());
        }

        /// <summary>
        /// версия контейнера с данными устройства
        /// </summary>
        /// <param name="storageContainer"></param>
        /// <returns>версия контейнера с данными устройства</returns>
        public int ReadStorageContainerVersion(byte[] storageContainer)
        {
            // This returns the byte at index StorageContainerId of the data that ReadConfiguration
            // leaves, not a container id.
            return ReadConfiguration(storageContainer)[StorageContainerId];
        }

        /// <summary>
        /// метод для получения контейнера с данными устройства
        /// </summary>
        /// <param name="workingProgram"></param>
        /// <returns>контейнер с данными устройства</returns>
        private byte[] GetStorageContainer(byte[] workingProgram)
        {
            if (_containers.Contains(2))
            {
                // Only the first container with id 2 is used when several share that id.
                int offset = _containers[2].First();
                // The container size is stored 4 bytes after its offset, right after the id, and
                // includes the 8-byte record itself.
                int size = BitConverter.ToInt32(workingProgram.Skip(offset + 4).Take(4).ToArray(), 0);
                return workingProgram.Skip(offset).Take(size).ToArray();
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// метод для получения id контейнеров
        /// </summary>
        /// <returns>id контейнеров</returns>
        private IEnumerable<int> GetProgramContainersIds()
        {
            return _containers.Select(container => container.Key);
        }

        /// <summary>
        /// смещение контейнера. Размер записи о контейнере - 8 байт (идентификатор и длина).
        /// </summary>
        /// <param name="workingProgram"></param>
        /// <returns>смещения контейнеров</returns>
        private ILookup<int, int> ContainersOffsets(byte[] workingProgram)
        {
            List<Tuple<int, int>> res = new List<Tuple<int, int>>();
            // The record count sits at bytes 16 to 19, so the first record starts at byte 20.
            int containersRecordsCount = BitConverter.ToInt32(workingProgram.Skip(16).Take(4).ToArray(), 0);

            const int HeaderOffsetLen = 16;
            const int IdLen = 4;
            // смещения целевого контейнера
            int currentContainerOffset = HeaderOffsetLen + IdLen;
            for (int i = 0; i < containersRecordsCount; i++)
            {
                // Each record needs 8 bytes for id and size; a record running past the end of the
                // array throws.
                if (currentContainerOffset < 0 || currentContainerOffset > workingProgram.Length - 8)
                {
                    throw new ArgumentException();
                }
                int id = BitConverter.ToInt32(workingProgram.Skip(currentContainerOffset).Take(IdLen).ToArray(), 0);
                int size = BitConverter.ToInt32(workingProgram.Skip(currentContainerOffset + 4).Take(4).ToArray(), 0);
                // A size of zero or less would leave the offset stuck or move it backwards, so it
                // is rejected, as is a size running past the end of the data.
                if (size <= 0 || size > workingProgram.Length - currentContainerOffset)
                {
                    throw new ArgumentException();
                }
                res.Add(new Tuple<int, int>(id, currentContainerOffset));
                // Containers are back to back: for example a record at 20 with size 100 puts the
                // next one at 120.
                currentContainerOffset += size;
            }
            return res.ToLookup(container => container.Item1, container => container.Item2);
        }

        /// <summary>
        /// метод для чтения конфигурации. 
        /// 24 байта - заголовок контейнера данных устройства. 
        /// Описание структуры заголовка:
        /// (DxRComVersion, Uint32 AvailableBytesLen, Uint32 UsedBytesLen, Uint32 RecCount, Uint32 KeysStorageOffset).
        /// 
        /// </summary>
        /// <param name="storageContainer"></param>
        /// <returns>конфигурацию</returns>
        private byte[] ReadConfiguration(byte[] storageContainer)
        {
            // The first 16 bytes of the container are skipped; this includes the 8-byte id and
            // size record.
            storageContainer = storageContainer.Skip(16).ToArray();

            int availableBytesLen = BitConverter.ToInt32(storageContainer.Skip(0).Take(4).ToArray(), 0);
            int usedBytesLen = BitConverter.ToInt32(storageContainer.Skip(4).Take(4).ToArray(), 0);
            // The record count sits at bytes 20 to 23 of the remaining header, and the whole
            // 24-byte header is dropped next.
            int recCount = BitConverter.ToInt32(storageContainer.Skip(20).Take(4).ToArray(), 0);
            storageContainer = storageContainer.Skip(24).ToArray();
            // This skips 8 bytes per record plus both byte lengths; for example 3 records, 100
            // available and 40 used bytes skip 164 bytes.
            return storageContainer.Skip(8 * recCount + availableBytesLen + usedBytesLen).ToArray();   //В DXR 2/3 уже нет байтов версии, а оффсет остался
        }
    }
}
