/*
 * Copy-catalogs message: the constructor keeps the caller's list reference, null included, without
 * copying it.
 */
using System.Collections.Generic;

namespace PluginsCommonAccessLibrary.Messages
{
    public class CopyTreeNodeCatalogsMessage:BaseOperateTreeNodeMessage
    {
        public CopyTreeNodeCatalogsMessage(List<object> treeNodeCatalogsGuids)
        {
            ItemsGuids = treeNodeCatalogsGuids;
        }
    }
}
