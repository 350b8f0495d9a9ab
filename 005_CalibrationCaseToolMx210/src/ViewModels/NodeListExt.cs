using System.Collections.Generic;
using System.Linq;
using Calibration.Configuration.TreeNodes;

namespace CalibrationCaseToolMx210.ViewModels
{
    public static class NodeListExt
    {
        /// <summary>
        /// Получение нового уникального Id для элементов дерева
        /// </summary>
        /// <param name="lst">Дерево</param>
        /// <returns>Новый уникальный Id</returns>
        public static int GetNextId(this IList<Node> lst)
        {
            // An empty list starts numbering at 1.
            if (!lst.Any())
                return 1;
            // Max + 1 stays unique only while TreeIds are not changed after this call; gaps are
            // not reused.
            return lst.Max(node => node.TreeId) + 1;
        }

    }
}
