using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Extensions;
using SocialExplorer.IO.FastDBF;

namespace ModelFramework
{
    /// <summary>
    /// A table in a dBASE file. Besides the common keys, the configuration may give "maxrecords"
    /// (rows read at most), "sort" (a list of [column name or index, ascending] pairs applied when
    /// AllData loads) and "columnSpecs" (a list of [name, "Character" or "Number", length,
    /// decimals] describing the columns written). An input reads its rows lazily when enumerated,
    /// and all of them at once through AllData; an output starts with an empty List&lt;IList&gt;
    /// that Write() puts in the file.
    /// </summary>
    public class DbfDataReference : DataReference
    {
        private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;
        private List<ColumnDefinition> columnSpecs;

        public DbfDataReference(Dictionary<string, object> parameters) : base(parameters)
        {
            object max = GetParameter("maxrecords");
            MaxRecords = max == null ? long.MaxValue : Convert.ToInt64(max);
            FileNames = GetParameter("filenames")?.To<List<string>>();
            object specs = GetParameter("columnSpecs");
            if (specs != null)
            {
                columnSpecs = specs.To<List<object[]>>().Select(s => new ColumnDefinition(s[0].ToString(), (ColumnDefinition.DbfDataType)Enum.Parse(typeof(ColumnDefinition.DbfDataType), s[1].ToString(), true),
                        Convert.ToInt32(s[2]), Convert.ToInt32(s[3]))).ToList();
            }
            if (IsOutput)
            {
                allData = new List<IList>();
            }
        }

        /// <summary>Files read one after the other instead of FileName ("filenames"); a column that one lacks reads 0.</summary>
        public List<string> FileNames { get; set; }

        /// <summary>The most rows read from the file.</summary>
        public long MaxRecords { get; set; }

        /// <summary>The columns as the file holds them, or as the configuration customises them.</summary>
        public List<ColumnDefinition> ColumnSpecs
        {
            get
            {
                if (columnSpecs != null)
                {
                    return columnSpecs;
                }
                if (IsOutput)
                {
                    return Enumerable.Range(0, DataNames.Length).Select(InferSpec).ToList();
                }
                DbfColumn[] columns = FileColumns();
                return DataNames.Select(n => columns.First(c => Same(c.Name, n)))
                    .Select(c => new ColumnDefinition(c.Name, c.ColumnType == DbfColumn.DbfColumnType.Number ? ColumnDefinition.DbfDataType.Number : ColumnDefinition.DbfDataType.Character, c.Length, c.DecimalCount)).ToList();
            }
            set { columnSpecs = value; }
        }

        /// <summary>The configured columns, or all the file's when none are configured.</summary>
        public override string[] DataNames
        {
            get
            {
                if (dataNames == null && !IsOutput && (FileName ?? FileNames?[0]) != null)
                {
                    dataNames = FileColumns().Select(c => c.Name).ToArray();
                }
                return dataNames;
            }
            set { dataNames = value; }
        }

        /// <summary>All rows (up to MaxRecords), read and sorted as configured on first use.</summary>
        public override IList AllData
        {
            get
            {
                if (allData == null && !IsOutput)
                {
                    var rows = new List<IList>();
                    for (IEnumerator<IList> e = ReadRows(); e.MoveNext();)
                    {
                        rows.Add(e.Current);
                    }
                    allData = rows;
                    object sort = GetParameter("sort");
                    if (sort != null)
                    {
                        Sort(sort.To<List<object[]>>().Select(p => new KeyValuePair<int, bool>(
                            p[0] is string ? GetDataOffset((string)p[0]) : Convert.ToInt32(p[0]), p[1].To<bool>())).ToList());
                    }
                }
                return allData;
            }
            set { allData = value; }
        }

        /// <summary>The loaded rows, or else the file's rows read one by one as the caller moves on.</summary>
        public override IEnumerator<IList> GetEnumerator()
        {
            return allData != null || IsOutput ? base.GetEnumerator() : ReadRows();
        }

        /// <summary>
        /// Sorts AllData stably by (column, ascending) pairs, the first pair first; text that reads
        /// as a number sorts as that number.
        /// </summary>
        public void Sort(List<KeyValuePair<int, bool>> sortColumns)
        {
            IEnumerable<IList> rows = AllData.Cast<IList>();
            IOrderedEnumerable<IList> sorted = null;
            foreach (KeyValuePair<int, bool> pair in sortColumns)
            {
                int column = pair.Key;
                Func<IList, object> key = row => Sortable(row[column]);
                sorted = sorted == null
                    ? (pair.Value ? rows.OrderBy(key) : rows.OrderByDescending(key))
                    : (pair.Value ? sorted.ThenBy(key) : sorted.ThenByDescending(key));
            }
            if (sorted != null)
            {
                allData = sorted.ToList();
            }
        }

        /// <summary>Writes DataNames and AllData to the file, columns as ColumnSpecs give them.</summary>
        public void Write()
        {
            var file = new DbfFile();
            file.Open(FileName, FileMode.Create);
            var specs = Enumerable.Range(0, DataNames.Length)
                .Select(i => (columnSpecs == null ? null : columnSpecs.Find(s => Same(s.Name, DataNames[i]))) ?? InferSpec(i)).ToList();
            for (int i = 0; i < specs.Count; i++)
            {
                file.Header.AddColumn(new DbfColumn(DataNames[i], specs[i].DataType == ColumnDefinition.DbfDataType.Number ? DbfColumn.DbfColumnType.Number : DbfColumn.DbfColumnType.Character, specs[i].Length, specs[i].NDecimals));
            }
            var record = new DbfRecord(file.Header);
            foreach (IList row in AllData)
            {
                for (int i = 0; i < specs.Count; i++)
                {
                    record[i] = row[i] == null ? "" : specs[i].DataType == ColumnDefinition.DbfDataType.Number
                        ? Convert.ToDouble(row[i], invariant).ToString("F" + specs[i].NDecimals, invariant)
                        : Convert.ToString(row[i], invariant);
                }
                file.Write(record, true);
            }
            file.Close();
        }

        /// <summary>A column as written: text for strings, else a number whole or with six decimals.</summary>
        private ColumnDefinition InferSpec(int column)
        {
            var values = AllData.Cast<IList>().Select(r => r[column]).Where(v => v != null).ToList();
            if (values.Any(v => v is string))
            {
                return new ColumnDefinition(DataNames[column], ColumnDefinition.DbfDataType.Character, values.Select(v => v.ToString().Length).Concat(new[] { 1 }).Max(), 0);
            }
            bool whole = values.All(v => Convert.ToDouble(v, invariant) % 1 == 0);
            return new ColumnDefinition(DataNames[column], ColumnDefinition.DbfDataType.Number, 18, whole ? 0 : 6);
        }

        /// <summary>The rows of the file, or of each of the files in turn.</summary>
        private IEnumerator<IList> ReadRows()
        {
            long n = 0;
            foreach (string path in FileNames ?? new List<string> { FileName })
            {
                using (IEnumerator<IList> rows = ReadRows(path, FileNames != null))
                {
                    for (; n < MaxRecords && rows.MoveNext(); n++)
                    {
                        yield return rows.Current;
                    }
                }
            }
        }

        /// <summary>A file's rows; a column that the file lacks reads 0 when missingReadsZero, else throws.</summary>
        private IEnumerator<IList> ReadRows(string path, bool missingReadsZero)
        {
            DbfFile file = Open(path);
            try
            {
                DbfHeader header = file.Header;
                int[] offsets = DataNames.Select(n => header.FindColumn(n)).ToArray();
                int missing = Array.IndexOf(offsets, -1);
                if (missing >= 0 && !missingReadsZero)
                {
                    throw new ModelFrameworkException(string.Format("{0}: no column {1} in {2}", Name, DataNames[missing], path));
                }
                var record = new DbfRecord(header);
                while (file.ReadNext(record))
                {
                    var row = new object[offsets.Length];
                    for (int i = 0; i < row.Length; i++)
                    {
                        row[i] = offsets[i] < 0 ? 0 : Parse(header[offsets[i]], record[offsets[i]]);
                    }
                    yield return row;
                }
            }
            finally
            {
                file.Close();
            }
        }

        /// <summary>Text as string; a number as int, long when 10 digits or more, double with decimals.</summary>
        private static object Parse(DbfColumn column, string text)
        {
            if (column.ColumnType == DbfColumn.DbfColumnType.Character)
            {
                return text;
            }
            double value = text.Length == 0 ? 0 : double.Parse(text, NumberStyles.Float, invariant);
            return column.DecimalCount > 0 ? value : column.Length < 10 ? (object)(int)value : (long)value;
        }

        private DbfColumn[] FileColumns()
        {
            DbfFile file = Open(FileName ?? FileNames[0]);
            file.Close();
            return Enumerable.Range(0, file.Header.ColumnCount).Select(i => file.Header[i]).ToArray();
        }

        private DbfFile Open(string path)
        {
            var file = new DbfFile();
            try
            {
                file.Open(path, FileMode.Open);
            }
            catch (IOException e)
            {
                throw new ModelFrameworkException(string.Format("{0}: can't open {1}", Name, path), e);
            }
            return file;
        }

        private static object Sortable(object value)
        {
            double number;
            return value is string && double.TryParse((string)value, NumberStyles.Float, invariant, out number) ? number : value;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A column's name, type, width and decimals.</summary>
        public class ColumnDefinition
        {
            public enum DbfDataType
            {
                Character,
                Number
            }

            public ColumnDefinition(string name, DbfDataType dataType, int length, int nDecimals)
            {
                Name = name;
                DataType = dataType;
                Length = length;
                NDecimals = nDecimals;
            }

            public string Name { get; private set; }
            public DbfDataType DataType { get; private set; }
            public int Length { get; private set; }
            public int NDecimals { get; private set; }
        }
    }
}
