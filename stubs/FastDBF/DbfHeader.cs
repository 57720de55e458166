// Stand-in for the FastDBF library (SocialExplorer.IO.FastDBF), which no package registry serves:
// dBASE III files with only the members that the engine and its tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SocialExplorer.IO.FastDBF
{
    /// <summary>The header of a dBASE III file: its columns and record count.</summary>
    public class DbfHeader
    {
        private readonly List<DbfColumn> columns = new List<DbfColumn>();
        private readonly Dictionary<string, int> columnIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Length of one record, its deletion flag included.</summary>
        public int RecordLength { get; private set; } = 1;

        public int HeaderLength
        {
            get { return 32 + 32 * columns.Count + 1; }
        }

        public long RecordCount { get; internal set; }

        public int ColumnCount
        {
            get { return columns.Count; }
        }

        /// <summary>True once the header is on disk; columns can no longer be added.</summary>
        internal bool Locked { get; set; }

        public DbfColumn this[int index]
        {
            get { return columns[index]; }
        }

        public void AddColumn(DbfColumn column)
        {
            if (Locked)
            {
                throw new InvalidOperationException("Columns can't be added once records are written.");
            }
            column.DataAddress = RecordLength;
            columnIndex[column.Name] = columns.Count;
            columns.Add(column);
            RecordLength += column.Length;
        }

        /// <summary>The index of the named column, ignoring case, or -1.</summary>
        public int FindColumn(string name)
        {
            int index;
            return columnIndex.TryGetValue(name, out index) ? index : -1;
        }

        internal void Write(Stream stream, Encoding encoding)
        {
            var bytes = new byte[HeaderLength];
            DateTime now = DateTime.Now;
            bytes[0] = 0x03;
            bytes[1] = (byte)(now.Year - 1900);
            bytes[2] = (byte)now.Month;
            bytes[3] = (byte)now.Day;
            BitConverter.GetBytes((int)RecordCount).CopyTo(bytes, 4);
            BitConverter.GetBytes((short)HeaderLength).CopyTo(bytes, 8);
            BitConverter.GetBytes((short)RecordLength).CopyTo(bytes, 10);
            for (int i = 0; i < columns.Count; i++)
            {
                int offset = 32 + 32 * i;
                encoding.GetBytes(columns[i].Name, 0, columns[i].Name.Length, bytes, offset);
                bytes[offset + 11] = (byte)columns[i].TypeCode;
                bytes[offset + 16] = (byte)columns[i].Length;
                bytes[offset + 17] = (byte)columns[i].DecimalCount;
            }
            bytes[HeaderLength - 1] = 0x0D;
            stream.Seek(0, SeekOrigin.Begin);
            stream.Write(bytes, 0, bytes.Length);
            Locked = true;
        }

        internal static DbfHeader Read(Stream stream, Encoding encoding)
        {
            var header = new DbfHeader();
            var fixedPart = ReadExactly(stream, 32);
            header.RecordCount = BitConverter.ToInt32(fixedPart, 4);
            int headerLength = BitConverter.ToInt16(fixedPart, 8);
            var descriptors = ReadExactly(stream, headerLength - 32);
            for (int offset = 0; offset + 32 <= descriptors.Length && descriptors[offset] != 0x0D; offset += 32)
            {
                int nameLength = Array.IndexOf(descriptors, (byte)0, offset, 11) - offset;
                string name = encoding.GetString(descriptors, offset, nameLength < 0 ? 11 : nameLength);
                var type = DbfColumn.TypeFromCode((char)descriptors[offset + 11]);
                header.AddColumn(new DbfColumn(name, type, descriptors[offset + 16], descriptors[offset + 17]));
            }
            header.Locked = true;
            return header;
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(bytes, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException("The dBASE header is cut short.");
                }
                read += n;
            }
            return bytes;
        }
    }
}
