/*
 * Paste-parameters message: the constructor stores the given GUID list reference directly, so
 * later edits remain visible.
 */
using System.Collections.Generic;

namespace PluginsCommonAccessLibrary.Messages
{
    public class PasteTreeNodeParametersMessage:BaseOperateTreeNodeMessage
    {
        public PasteTreeNodeParametersMessage(List<object> treeNodeParametersGuids)
        {
            ItemsGuids = treeNodeParametersGuids;
        }
    }
}
