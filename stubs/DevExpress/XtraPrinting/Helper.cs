// Stand-in for DevExpress.XtraPrinting.Native (not served), written from the callers: Helper.IsEmpty.
using System.Collections;

namespace DevExpress.XtraPrinting.Native
{
    public static class Helper
    {
        /// <summary>
        /// True when the sequence has no item.
        /// </summary>
        public static bool IsEmpty(IEnumerable source)
        {
            var enumerator = source.GetEnumerator();
            return !enumerator.MoveNext();
        }
    }
}
