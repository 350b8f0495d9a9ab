/*
 * Start message; carries only the type tag and creation time.
 */
namespace GraphicsUtility.Models;

public class InitialConfigurerMessage() : ConfigurerMessageBase(ConfigurerMessageType.Start);
