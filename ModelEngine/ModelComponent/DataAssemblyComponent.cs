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
    /// entry, else Key) holds the whole number in the column of that name (or of the reference's "on"
    /// entry) of the driving row or, failing that, of the first earlier input that has it, and with the first row of an input that
    /// has no such column (a constant); a row that finds no match in a keyed input is dropped, or
    /// joins zeros when the input is "optional"; an input with "join" false is left to the subclass.
    /// A driving row whose Where column is 0 is dropped.
    /// Each output column is taken by name from the computed references, the results of a subclass's
    /// choices, then the inputs; an output with a "where" column takes only the rows where it is not
    /// 0, and an "expanded" output takes the rows that a subclass expands a driving row into (such as
    /// one a tour) instead of the driving rows.
    /// </summary>
    public class DataAssemblyComponent : ModelComponent
    {
        /// <summary>The driving reference's key column, e.g. HHID.</summary>
        public string Key { get; set; }

        /// <summary>A column whose 0 drops the driving row; null keeps every row.</summary>
        public string Where { get; set; }

        /// <summary>Computed references, results, then inputs: the tables a joined row is made of.</summary>
        protected List<IDataReference> Sources;

        /// <summary>The current row of each source.</summary>
        protected IList[] Rows;

        /// <summary>The number of driving rows read so far.</summary>
        protected int RowNumber;

        /// <summary>Tables that a subclass fills with one row for each driving row (its choices).</summary>
        protected virtual IEnumerable<MemoryDataReference> Results
        {
            get { return Enumerable.Empty<MemoryDataReference>(); }
        }

        public override int Run()
        {
            var computed = DataReferences.Values.OfType<ComputedDataReference>().ToList();
            var results = Results.ToList();
            var inputs = DataReferences.Values.Where(r => !r.IsOutput && r is DataReference && !(r is ComputedDataReference)
                && Convert.ToBoolean(Parameter(r, "join") ?? true)).ToList();
            var outputs = DataReferences.Values.Where(r => r.IsOutput).ToList();
            Sources = computed.Cast<IDataReference>().Concat(results).Concat(inputs).ToList();
            int first = computed.Count + results.Count;
            var joins = inputs.Skip(1).Select(r => Joiner(r, inputs.TakeWhile(i => i != r).Select(i => first + inputs.IndexOf(i)).ToList())).ToList();
            var columns = outputs.Select(o => o.DataNames.Select(Locate).ToArray()).ToList();
            var filters = outputs.Select(o => Parameter(o, "where") == null ? null : Locate((string)Parameter(o, "where"))).ToList();
            var expanded = outputs.Select(o => Convert.ToBoolean(Parameter(o, "expanded") ?? false)).ToList();
            var where = Where == null ? null : Locate(Where);
            var outputRows = outputs.Select(o => new List<IList>()).ToList();
            Rows = new IList[Sources.Count];
            for (int r = 0; r < results.Count; r++)
            {
                Rows[computed.Count + r] = (IList)results[r].AllData[0];
            }
            Start();
            foreach (IList row in inputs[0])
            {
                Rows[first] = row;
                for (int i = 0; i < joins.Count; i++)
                {
                    Rows[first + 1 + i] = joins[i]();
                }
                if (Rows.Skip(first).Any(r => r == null))
                {
                    continue;
                }
                for (int c = 0; c < computed.Count; c++)
                {
                    for (int s = 0; s < Sources.Count; s++)
                    {
                        if (s < c || s >= first)
                        {
                            computed[c].UpdateFromDataReference(Sources[s], Rows[s]);
                        }
                    }
                    computed[c].ComputeColumns();
                    Rows[c] = (IList)computed[c].AllData[0];
                }
                if (where != null && Value(where) == 0)
                {
                    continue;
                }
                RowNumber++;
                foreach (bool isExpanded in Process())
                {
                    for (int o = 0; o < outputs.Count; o++)
                    {
                        if (expanded[o] == isExpanded && (filters[o] == null || Value(filters[o]) != 0))
                        {
                            outputRows[o].Add(columns[o].Select(at => Rows[at.Item1][at.Item2]).ToList());
                        }
                    }
                }
            }
            for (int o = 0; o < outputs.Count; o++)
            {
                outputs[o].AllData = outputRows[o];
                DBPersist.Save(outputs[o], ((DataReference)outputs[o]).FileName);
            }
            return Finish();
        }

        /// <summary>Called once the sources are known, before the first row.</summary>
        protected virtual void Start()
        {
        }

        /// <summary>
        /// Works on the joined row (Rows); yields false when the driving row is to be written, and true
        /// for each row it expands into, after setting that row's results.
        /// </summary>
        protected virtual IEnumerable<bool> Process()
        {
            yield return false;
        }

        /// <summary>Called after the outputs are written; its result is Run's.</summary>
        protected virtual int Finish()
        {
            return 0;
        }

        /// <summary>Where a column is among the sources: (source, offset); null for a missing column that is not required.</summary>
        protected Tuple<int, int> Locate(string name, bool required)
        {
            for (int s = 0; s < Sources.Count; s++)
            {
                int offset = Sources[s].GetDataOffset(name);
                if (offset >= 0)
                {
                    return Tuple.Create(s, offset);
                }
            }
            if (!required)
            {
                return null;
            }
            throw new ModelFrameworkException(GetType().Name + ": no input or computed column " + name);
        }

        protected Tuple<int, int> Locate(string name)
        {
            return Locate(name, true);
        }

        /// <summary>Where a column is among the computed references and inputs (not the results); null when missing.</summary>
        protected Tuple<int, int> LocateInput(string name)
        {
            var results = new HashSet<IDataReference>(Results);
            return Sources.Where(r => !results.Contains(r)).Select(r => Tuple.Create(Sources.IndexOf(r), r.GetDataOffset(name))).FirstOrDefault(t => t.Item2 >= 0);
        }

        /// <summary>A column's value in the current joined row, as a number.</summary>
        protected double Value(Tuple<int, int> at)
        {
            return Convert.ToDouble(Rows[at.Item1][at.Item2], CultureInfo.InvariantCulture);
        }

        private static object Parameter(IDataReference reference, string key)
        {
            object value;
            var dataReference = reference as DataReference;
            return dataReference != null && dataReference.Parameters.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Finds the row of an input that joins the current row, whose key is read from the first of
        /// the earlier inputs (sources) that has the column; null when there is none.
        /// </summary>
        private Func<IList> Joiner(IDataReference reference, List<int> sources)
        {
            string key = (string)Parameter(reference, "key") ?? Key ?? "";
            int column = reference.GetDataOffset(key);
            if (column < 0)
            {
                var first = (IList)reference.AllData[0];
                return () => first;
            }
            var index = new Dictionary<long, IList>();
            foreach (IList row in reference)
            {
                index[Convert.ToInt64(row[column], CultureInfo.InvariantCulture)] = row;
            }
            IList zeros = Convert.ToBoolean(Parameter(reference, "optional") ?? false) ? new object[reference.DataNames.Length].Select(v => (object)0).ToArray() : null;
            string on = (string)Parameter(reference, "on") ?? key;
            int source = sources.First(s => Sources[s].GetDataOffset(on) >= 0), offset = Sources[source].GetDataOffset(on);
            return () =>
            {
                IList match;
                return Rows[source] == null ? null : index.TryGetValue(Convert.ToInt64(Rows[source][offset], CultureInfo.InvariantCulture), out match) ? match : zeros;
            };
        }
    }
}
