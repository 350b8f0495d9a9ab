using System.IO;

namespace CommonMxCommunication.Interfaces.Auxiliary
{
    /// <summary>
    /// Reads the records of a device archive: time first, then the text fields.
    /// </summary>
    public interface IArchiveParser
    {
        object[] ReadFields(Stream stream);

        bool IsEndOfData(Stream stream);
    }
}
