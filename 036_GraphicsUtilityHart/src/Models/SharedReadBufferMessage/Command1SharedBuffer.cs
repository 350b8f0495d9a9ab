/*
 * Holds the last command 1 reply: a unit byte and a raw four-byte primary variable value. Reset
 * clears only IsValid.
 */
using GraphicsUtility.Hart.Interfaces;

namespace GraphicsUtility.Hart.Models.SharedReadBufferMessage;

public class Command1SharedBuffer : ISharedBuffer
{
    public bool IsValid { get; set; }
    public byte PrimaryVariableUnit { get; set; }
    public byte[] PrimaryVariableValue { get; set; }
    public void Reset()
    {
        IsValid = false;
    }
}
