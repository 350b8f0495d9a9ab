/*
 * Declares a two-way conversion between values and raw bytes, where ConvertBack also receives the
 * previous value.
 */
namespace CommonFileConfigurationCommunication.Communications.JalmenexConverters
{
    public interface IJalmenexValueConverter
    {
        byte[] Convert(object o);
        object ConvertBack(byte[] bytes, object oldValue);
    }
}
