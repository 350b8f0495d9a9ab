using Jalmenex.CommonConfiguration.TreeNodes;

namespace Jalmenex.CommonConfiguration.SchemeValidators {
    /// <summary>
    /// Валидатор добавляемых на дерево конфигурирования узлов
    /// </summary>
    public interface ISchemeValidator {
        /// <summary>
        /// Валидация внедряемого в дерево узла
        /// </summary>
        /// <param name="source">Узел для внедрения</param>
        /// <param name="target">Узел на который внедрить</param>
        /// <returns>Результат валидации</returns>
        bool ValidateTreeUpdate(Node source, Node target);
    }
}
