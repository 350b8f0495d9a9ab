/*
 * Bundles a deferred asynchronous command with a display name and the message and title to show if
 * it fails. It stores these values only and does not run the command itself.
 */
using System;
using System.Threading.Tasks;
using Configurer.CommonObjects.ConfigurationClasses;
using UIThemes;

namespace Configurer.CommonObjects.Services
{
    public class AdditionalUpdateServiceCommand
    {
        public AdditionalUpdateServiceCommand(Func<Task> command, string commandName, string errorMessage, string errorTitle)
        {
            Command = command;
            CommandName = commandName;
            ErrorMessage = errorMessage;
            ErrorTitle = errorTitle;
        }

        /// <summary>
        /// Func&lt;Task&gt; delays the work until a caller invokes it and awaits the returned task.
        /// </summary>
        public Func<Task> Command { get; }

        public string CommandName { get; }

        public string ErrorMessage { get; }

        public string ErrorTitle { get; }
    }
}
