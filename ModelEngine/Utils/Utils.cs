using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    /// <summary>
    /// Array helpers shared by the model components.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Copies the run that map describes from source into destination, in place.
        /// </summary>
        public void CopyToDoubleArray(double[] source, double[] destination, ArrayToArrayMap map)
        {
            Array.Copy(source, map.SourceOffset, destination, map.DestinationOffset, map.Length);
        }

        /// <summary>
        /// Converts each value (boxed number or numeric string) to an int.
        /// </summary>
        public List<int> ConvertObjectArrayToInt(object[] values)
        {
            return values.Select(v => Convert.ToInt32(v)).ToList();
        }
    }
}
