using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// Joins its input references row by row, computes its computed references over each joined row
    /// and writes its output references. The first input in the configuration drives: each of its
    /// rows is joined with the row of every other input whose key column (the reference's own "key"
    /// entry, else Key) holds the row's Key value (a whole number), and with the first row of an
    /// input that has no such column (a constant); a row that finds no match in a keyed input is
    /// dropped. Each output column is taken by name from the computed references, then the inputs.
    /// </summary>
    public class DataAssemblyComponent : ModelComponent
    {
        /// <summary>The driving reference's key column, e.g. HHID.</summary>
        public string Key { get; set; }

        public override int Run()
        {
            var computed = DataReferences.Values.OfType<ComputedDataReference>().ToList();
            var inputs = DataReferences.Values.Where(r => !r.IsOutput && !(r is ComputedDataReference)).ToList();
            var outputs = DataReferences.Values.Where(r => r.IsOutput).ToList();
            var sources = computed.Concat(inputs).ToList();
            var joins = inputs.Skip(1).Select(r => Joiner(r, inputs[0])).ToList();
            var columns = outputs.Select(o => o.DataNames.Select(name => Locate(sources, name)).ToArray()).ToList();
            var outputRows = outputs.Select(o => new List<IList>()).ToList();
            var rows = new IList[sources.Count];
            foreach (IList row in inputs[0])
            {
                rows[computed.Count] = row;
                for (int i = 0; i < joins.Count; i++)
                {
                    rows[computed.Count + 1 + i] = joins[i](row);
                }
                if (rows.Skip(computed.Count).Any(r => r == null))
                {
                    continue;
                }
                for (int c = 0; c < computed.Count; c++)
                {
                    for (int s = 0; s < sources.Count; s++)
                    {
                        if (s < c || s >= computed.Count)
                        {
                            computed[c].UpdateFromDataReference(sources[s], rows[s]);
                        }
                    }
                    computed[c].ComputeColumns();
                    rows[c] = (IList)computed[c].AllData[0];
                }
                for (int o = 0; o < outputs.Count; o++)
                {
                    outputRows[o].Add(columns[o].Select(at => rows[at.Item1][at.Item2]).ToList());
                }
            }
            for (int o = 0; o < outputs.Count; o++)
            {
                outputs[o].AllData = outputRows[o];
                DBPersist.Save(outputs[o], ((DataReference)outputs[o]).FileName);
            }
            return 0;
        }

        /// <summary>Finds the row of an input that joins a driving row; null when there is none.</summary>
        private Func<IList, IList> Joiner(IDataReference reference, IDataReference driver)
        {
            object key;
            int column = reference.GetDataOffset(((DataReference)reference).Parameters.TryGetValue("key", out key) ? (string)key : Key ?? "");
            if (column < 0)
            {
                var first = (IList)reference.AllData[0];
                return row => first;
            }
            var index = new Dictionary<long, IList>();
            foreach (IList row in reference)
            {
                index[Convert.ToInt64(row[column], CultureInfo.InvariantCulture)] = row;
            }
            int driverKey = driver.GetDataOffset(Key);
            return row =>
            {
                IList match;
                return index.TryGetValue(Convert.ToInt64(row[driverKey], CultureInfo.InvariantCulture), out match) ? match : null;
            };
        }

        private static Tuple<int, int> Locate(List<IDataReference> sources, string name)
        {
            for (int s = 0; s < sources.Count; s++)
            {
                int offset = sources[s].GetDataOffset(name);
                if (offset >= 0)
                {
                    return Tuple.Create(s, offset);
                }
            }
            throw new ModelFrameworkException("No input or computed column " + name);
        }
    }
}
