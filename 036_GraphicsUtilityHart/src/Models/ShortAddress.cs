/*
 * Holds a single polling address; any byte value is accepted.
 */
namespace GraphicsUtility.Hart.Models
{
    public class ShortAddress
    {
        public byte PollingAddress { get; set; }
    }
}
