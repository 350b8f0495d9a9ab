/*
 * Controls a tree display: callers pass root nodes to show, optionally hiding attributes, set a
 * Filter predicate over nodes and read toolbar commands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace PluginsCommonAccessLibrary
{
	public interface ITreeViewModel
	{
        void ShowRootTreeNodes(IEnumerable<ITreeNode> trees, bool areAttributesVisible = true);
        IEnumerable<ICommand> ToolBarCommands { get; }

		Predicate<ITreeNode> Filter { get; set; }
	}
}
