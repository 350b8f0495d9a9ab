/*
 * Describes a command offered on a tree node, with its title, tooltip, icon and WPF command.
 */
using System.Windows.Input;
using System.Windows.Media;
namespace PluginsCommonAccessLibrary
{
	public interface IContextCommand
	{
		string Title { get; }
        string Tooltip { get; }
		ICommand Command { get; }
		ImageSource Icon { get; }
	}
}
