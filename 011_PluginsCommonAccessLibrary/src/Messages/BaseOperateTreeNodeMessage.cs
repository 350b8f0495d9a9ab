/*
 * Abstract base that gives every tree-node operation message its settable item GUID list.
 */
using System.Collections.Generic;

namespace PluginsCommonAccessLibrary.Messages
{
    public abstract class BaseOperateTreeNodeMessage : IOperateTreeNodeMessage
    {
        public List<object> ItemsGuids { get; set; }  //待操作项的GUID列表
    }
}
