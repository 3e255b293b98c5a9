using System.Collections.Generic;

namespace ExtensityMethodLibrary
{
    public static class ExtensityMethod
    {
        /// <summary>
        /// Removes null items and destroyed engine objects (which compare equal to null) from the
        /// list.
        /// </summary>
        public static void ClearNullItem<T>(ref List<T> list)
        {
            list.RemoveAll(item => IsNullItem(item));
        }

        static bool IsNullItem<T>(T item)
        {
            if (null == item)
                return true;
            UnityEngine.Object engineObject = item as UnityEngine.Object;
            return !ReferenceEquals(null, engineObject) && engineObject == null;
        }
    }
}
