/*
 * Groups one cache per supported read command for a device. The constructor creates all four
 * caches, so none is null on a new instance. Reset marks every cache unread without clearing its
 * stored data.
 */
namespace GraphicsUtility.Hart.Models.SharedReadBufferMessage;

public class SharedReadBuffer
{
    public Command0SharedBuffer Command0Buffer  { get; set; }
    public Command1SharedBuffer Command1Buffer  { get; set; }
    public Command2SharedBuffer Command2Buffer  { get; set; }
    public Command15SharedBuffer Command15Buffer { get; set; }

    public SharedReadBuffer()
    {
        Command0Buffer  = new Command0SharedBuffer();
        Command1Buffer  = new Command1SharedBuffer();
        Command2Buffer  = new Command2SharedBuffer();
        Command15Buffer = new Command15SharedBuffer();
    }

    public void Reset()
    {
        Command0Buffer.Reset();
        Command1Buffer.Reset();
        Command2Buffer.Reset();
        Command15Buffer.Reset();
    }
}
