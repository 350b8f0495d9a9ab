using System.Collections.Generic;
using System.Linq;
using Calibration.Configuration.TreeNodes;

namespace Calibration.Configuration.Extensions
{
	/// <summary>
	/// Расширения для узлов дерева
	/// </summary>
	public static class NodeExtension
	{
		/// <summary>
		/// Получить родителя определённого типа
		/// </summary>
		public static T GetParentNodeByType<T>(this Node src, IList<Node> list) where T : Node
		{
			// Walks up by TreeParentId and matches the exact type, so a subclass of T does not
			// count. Returns null if a parent id is missing. The ids must not form a cycle, or
			// this never ends.
			while ((src?.TreeParentId ?? 0) > 0)
			{
				src = list.FirstOrDefault(e => e.TreeId == src.TreeParentId);
				if (src == null)
				{
					return null;
				}
				if (src.GetType() == typeof(T))
				{
					return src as T;
				}
			}
			return null;
		}
		/// <summary>
		/// Перечень потомков узла
		/// </summary>
		public static IEnumerable<T> GetСhildrenNode<T>(this T src, IList<T> list) where T : Node
		{
			// Direct children only, evaluated lazily against the list.
			return list.Where(e => e.TreeParentId == src.TreeId);
		}
	}
}
