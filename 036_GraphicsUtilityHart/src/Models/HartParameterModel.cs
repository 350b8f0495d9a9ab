/*
 * Parameter that names which Hart read command to send and which value to take from that command's
 * reply.
 */
using System;
using GraphicsUtility.Hart.Models.Enums;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Hart.Models;

public class HartParameterModel: ParameterModel
{
    public HartParameterModel(Guid id, string name, ElementType type, string fullName) : base(id, name, type, fullName)
    {
    }

    public HartParameter ReadParameter { get; init; }
    public HartReadCommand HartReadCommand { get; init; }
}
