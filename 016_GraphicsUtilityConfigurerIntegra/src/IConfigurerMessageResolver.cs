/*
 * Turns one message from the configurer, as JSON text, into its message object; IsDataSatisfied
 * tells whether this resolver handles the text.
 */
using GraphicsUtility.Models;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public interface IConfigurerMessageResolver
{
    bool IsDataSatisfied(string data);

    ConfigurerMessageBase GetMessage(string data);
}
