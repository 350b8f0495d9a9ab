/*
 * Exception whose message holds the full configurer message as JSON, after a failed parameter data
 * cast.
 */
using GraphicsUtility.Models;
using Newtonsoft.Json;

namespace GraphicsUtility.App.Exceptions;

public class ErrorReadingParameterMessage : AppExceptionBase
{
    public ErrorReadingParameterMessage(ConfigurerMessageBase messageBase) : base("Error cast parameter data from "
        + $"{JsonConvert.SerializeObject(messageBase)}")
    {
    }
}
