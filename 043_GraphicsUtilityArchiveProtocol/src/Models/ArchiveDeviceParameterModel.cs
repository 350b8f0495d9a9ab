/*
 * A parameter of an archive device; Index is the position of its value in each archive record.
 */
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceParameterModel(Guid id, string name, int index) : ParameterModel(id, name, ElementType.Float, name)
{
    public int Index { get; } = index;
}
