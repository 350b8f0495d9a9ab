/*
 * Interface for expanding or collapsing all nodes at once; implementers provide the behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace PluginsCommonAccessLibrary
{
    public interface IExpandCollapseService
    {
        void ExpandAllNodes();
        void CollapseAllNodes();
    }
}
