/*
 * Extends the parameter model with the data needed to read it over Modbus: a starting register,
 * which may be null, a length in words, and the converter data that the converters cast to their
 * own subclass.
 */
using GraphicsUtility.Autodetect.Models.ConverterData;
using GraphicsUtility.Models.Parameters;
using JetBrains.Annotations;

namespace GraphicsUtility.Autodetect.Models
{
    public class AutodetectParameterModel : ParameterModel
    {
        public AutodetectParameterModel(Guid id,
                                        string name,
                                        ElementType type,
                                        string fullName)
        : base(id, name, type, fullName)
        {
        }

        public ushort? ModbusRegistry { [UsedImplicitly] get; init; }
        public ushort WordsLength{[UsedImplicitly]get; init;}
        
        /// <summary>
        /// The default is base data with an empty type and length 0. A converter that casts it to a
        /// subclass then falls back to its own defaults or throws, as the string converter does.
        /// </summary>
        public AutodetectConverterDataBase AutodetectConverterData{ get; [UsedImplicitly]init; } = new AutodetectConverterDataBase(string.Empty, 0);
    }
}
