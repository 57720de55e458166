using System;
using System.Collections;
using System.Collections.Generic;

namespace ModelFramework.Extensions
{
    public static class DataReferenceExtensions
    {
        /// <summary>
        /// For each destination column, the position of the source column of the same name
        /// (ignoring case), or null when the source has none.
        /// </summary>
        public static int?[] MapDestinationColumnsFromSource(this IDataReference destination, IDataReference source)
        {
            return destination.MapDestinationColumnsFromSource(source, null);
        }

        /// <summary>
        /// As the overload without aliases, but a destination column named in aliases (destination
        /// name to source name) reads the aliased source column.
        /// </summary>
        public static int?[] MapDestinationColumnsFromSource(this IDataReference destination, IDataReference source, Dictionary<string, string> aliases)
        {
            var map = new int?[destination.DataNames.Length];
            for (int i = 0; i < map.Length; i++)
            {
                string name = destination.DataNames[i], alias;
                int offset = source.GetDataOffset(aliases != null && aliases.TryGetValue(name, out alias) ? alias : name);
                map[i] = offset < 0 ? (int?)null : offset;
            }
            return map;
        }

        /// <summary>
        /// Copies the mapped values of a source row into the destination's row at rowIndex,
        /// converting them to the element type of an array row.
        /// </summary>
        public static void CopyMappedDataFromSource(this IDataReference destination, int rowIndex, int?[] map, IList sourceRow)
        {
            var row = (IList)destination.AllData[rowIndex];
            Type type = row.GetType().GetElementType();
            for (int i = 0; i < map.Length; i++)
            {
                if (map[i].HasValue)
                {
                    object value = sourceRow[map[i].Value];
                    row[i] = type == null || type == typeof(object) ? value : Convert.ChangeType(value, type);
                }
            }
        }

        /// <summary>The first row of a reference's data.</summary>
        public static IList FirstRow(this IDataReference reference)
        {
            return (IList)reference.AllData[0];
        }
    }
}
