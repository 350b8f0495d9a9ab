/*
 * Defines what the tree display needs from each node: a name, its child nodes, context commands, a
 * data template name, enabled and visible flags and a Statuses value. Nodes raise property change
 * notifications so the display can follow updates.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace PluginsCommonAccessLibrary
    {
    public enum Statuses
	{
        Unknown,
        Normal,
        Changed,
        Error
	}
    public interface ITreeNode : INotifyPropertyChanged
    {
        string Name { get; }
        List<ITreeNode> Children { get; }
        ObservableCollection<IContextCommand> ContextCommand { get; }
        string DataTemplate { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        bool CompareType(ITreeNode node);
        Statuses Status { get; }
    }
}
