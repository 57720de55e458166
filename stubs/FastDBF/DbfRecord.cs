// Stand-in for the FastDBF library (SocialExplorer.IO.FastDBF), which no package registry serves:
// dBASE III files with only the members that the engine and its tests call.
using System;
using System.Globalization;
using System.Text;

namespace SocialExplorer.IO.FastDBF
{
    /// <summary>One record laid out as its header says; values are read and set as text.</summary>
    public class DbfRecord
    {
        private readonly DbfHeader header;
        private readonly byte[] data;
        private static readonly Encoding encoding = Encoding.GetEncoding(28591);

        public DbfRecord(DbfHeader header)
        {
            this.header = header;
            data = new byte[header.RecordLength];
            Clear();
        }

        /// <summary>
        /// When true, a number with more decimals than its column holds is rounded to fit instead
        /// of being refused.
        /// </summary>
        public bool AllowDecimalTruncate { get; set; }

        internal byte[] Data
        {
            get { return data; }
        }

        public string this[int index]
        {
            get
            {
                DbfColumn column = header[index];
                return encoding.GetString(data, column.DataAddress, column.Length).Trim();
            }
            set
            {
                DbfColumn column = header[index];
                string text = Format(column, value ?? "");
                for (int i = 0; i < column.Length; i++)
                {
                    data[column.DataAddress + i] = (byte)' ';
                }
                int start = column.ColumnType == DbfColumn.DbfColumnType.Number ? column.Length - text.Length : 0;
                encoding.GetBytes(text, 0, text.Length, data, column.DataAddress + start);
            }
        }

        /// <summary>Sets every field blank and the record undeleted.</summary>
        public void Clear()
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)' ';
            }
        }

        private string Format(DbfColumn column, string value)
        {
            value = column.ColumnType == DbfColumn.DbfColumnType.Number ? value.Trim() : value.TrimEnd();
            if (column.ColumnType == DbfColumn.DbfColumnType.Number && value.Length > 0)
            {
                int point = value.IndexOf('.');
                int decimals = point < 0 ? 0 : value.Length - point - 1;
                if (decimals > column.DecimalCount)
                {
                    if (!AllowDecimalTruncate)
                    {
                        throw new ArgumentOutOfRangeException("value", value + " has more decimals than column " + column.Name + " holds.");
                    }
                    decimal number = decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
                    value = Math.Round(number, column.DecimalCount).ToString("F" + column.DecimalCount, CultureInfo.InvariantCulture);
                }
            }
            if (value.Length > column.Length)
            {
                throw new ArgumentOutOfRangeException("value", value + " is longer than column " + column.Name + " holds.");
            }
            return value;
        }
    }
}
