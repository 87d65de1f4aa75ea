// A small working replacement of the Slash framework's collections, written for this project from
// its callers in src/: not the framework itself.
using System.Collections.Generic;
using System.Linq;

namespace Slash.Collections.AttributeTables
{
    /// <summary>
    /// Values by key: a game's configuration, a blueprint's values, an entity's init data.
    /// </summary>
    public interface IAttributeTable : IEnumerable<KeyValuePair<string, object>>
    {
        void SetValue(string key, object value);

        bool TryGetValue(string key, out object value);
    }

    public class AttributeTable : Dictionary<string, object>, IAttributeTable
    {
        public void SetValue(string key, object value)
        {
            this[key] = value;
        }
    }
}

namespace Slash.Collections.Utils
{
    public static class CollectionUtils
    {
        private static readonly System.Random Random = new System.Random();

        public static T RandomItem<T>(this IList<T> items)
        {
            return items[Random.Next(items.Count)];
        }

        /// <summary>
        /// A shuffled copy.
        /// </summary>
        public static List<T> ToRandomOrder<T>(this IEnumerable<T> items)
        {
            return items.OrderBy(item => Random.Next()).ToList();
        }
    }
}
