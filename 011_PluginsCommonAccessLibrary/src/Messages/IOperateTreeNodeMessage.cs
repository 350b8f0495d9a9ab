/*
 * Contract for tree-node operation messages: one readable and writable list of item GUIDs, typed
 * as objects.
 */
using System.Collections.Generic;

namespace PluginsCommonAccessLibrary.Messages
{
    public interface IOperateTreeNodeMessage
    {
        List<object> ItemsGuids { get; set; }
    }
}
