using System;

namespace Utils
{
    /// <summary>
    /// A key and value pair that the inspector can edit. A struct, so a missed List.Find gives the
    /// default pair rather than null.
    /// </summary>
    [Serializable]
    public struct SerializedPair<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;
    }
}
