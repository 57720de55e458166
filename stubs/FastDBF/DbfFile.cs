// Stand-in for the FastDBF library (SocialExplorer.IO.FastDBF), which no package registry serves:
// dBASE III files with only the members that the engine and its tests call.
using System;
using System.IO;
using System.Text;

namespace SocialExplorer.IO.FastDBF
{
    /// <summary>A dBASE III file, read record by record or appended to.</summary>
    public class DbfFile
    {
        private static readonly Encoding encoding = Encoding.GetEncoding(28591);
        private Stream stream;
        private long nextRecord;
        private bool headerWritten;

        public DbfFile()
        {
            Header = new DbfHeader();
        }

        public DbfHeader Header { get; private set; }

        /// <summary>
        /// Opens an existing file (FileMode.Open) for reading, or makes a new one (FileMode.Create)
        /// whose header takes the columns added before the first record is written.
        /// </summary>
        public void Open(string path, FileMode mode)
        {
            if (Path.DirectorySeparatorChar == '/')
            {
                path = path.Replace('\\', '/');
            }
            if (mode == FileMode.Open)
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                Header = DbfHeader.Read(stream, encoding);
                headerWritten = true;
            }
            else
            {
                stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                Header = new DbfHeader();
                headerWritten = false;
            }
            nextRecord = 0;
        }

        /// <summary>Reads the record at a zero-based index into the given record; false past the end.</summary>
        public bool Read(long index, DbfRecord record)
        {
            if (index < 0 || index >= Header.RecordCount)
            {
                return false;
            }
            stream.Seek(Header.HeaderLength + index * Header.RecordLength, SeekOrigin.Begin);
            int read = 0;
            while (read < record.Data.Length)
            {
                int n = stream.Read(record.Data, read, record.Data.Length - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            nextRecord = index + 1;
            return true;
        }

        /// <summary>Reads the record after the last one read into the given record; false at the end.</summary>
        public bool ReadNext(DbfRecord record)
        {
            return Read(nextRecord, record);
        }

        /// <summary>The record after the last one read, or null at the end.</summary>
        public DbfRecord ReadNext()
        {
            var record = new DbfRecord(Header);
            return ReadNext(record) ? record : null;
        }

        /// <summary>Appends a record, and blanks it afterwards when asked.</summary>
        public void Write(DbfRecord record, bool clearRecordAfterWrite)
        {
            if (!headerWritten)
            {
                Header.Write(stream, encoding);
                headerWritten = true;
            }
            stream.Seek(Header.HeaderLength + Header.RecordCount * Header.RecordLength, SeekOrigin.Begin);
            stream.Write(record.Data, 0, record.Data.Length);
            Header.RecordCount++;
            if (clearRecordAfterWrite)
            {
                record.Clear();
            }
        }

        /// <summary>Brings the header's record count up to date, ends the file and closes it.</summary>
        public void Close()
        {
            if (stream == null)
            {
                return;
            }
            if (stream.CanWrite)
            {
                Header.Write(stream, encoding);
                stream.Seek(Header.HeaderLength + Header.RecordCount * Header.RecordLength, SeekOrigin.Begin);
                stream.WriteByte(0x1A);
            }
            stream.Dispose();
            stream = null;
        }
    }
}
