/*
 * Message that adds a single DateTime to the type-tagged base message.
 */
using System;

namespace GraphicsUtility.Messages;

public class InitialConfgurerMessageDto : ConfigurerMessageBaseDto
{
    public DateTime Date { get; set; }
}
