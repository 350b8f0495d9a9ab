/*
 * What an archive file can be read with but not fully: computer time that cannot be used, and
 * records cut short.
 */
namespace GraphicsUtility.ArchiveProtocol.Models;

public enum WarningTypeEnum
{
    InvalidComputerTime,
    CutRecord,
}
