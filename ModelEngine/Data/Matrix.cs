using System;
using System.Collections.Generic;
using System.IO;

namespace Data
{
    /// <summary>
    /// Reads a skim matrix file (see MatrixBase) row by row. A missing or bad file leaves IsValid
    /// false with ErrorMsg set. Recently read rows are cached; every read hands out a copy.
    /// </summary>
    public class Matrix : MatrixBase
    {
        private const int CacheSize = 256;
        private readonly BinaryReader reader;
        private long[,] offsets; // [core, row]: where the row's doubles start, 0 when never written
        private readonly Dictionary<long, double[]> cache = new Dictionary<long, double[]>();
        private readonly Queue<long> cached = new Queue<long>();

        public Matrix(string path)
        {
            try
            {
                reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
                Stream stream = reader.BaseStream;
                if (reader.ReadString() != Tag)
                    throw new InvalidDataException(path + " is not a matrix file");
                NumZones = reader.ReadInt32();
                string[] names = new string[reader.ReadInt32()];
                for (int i = 0; i < names.Length; i++)
                    names[i] = reader.ReadString();
                AddNames(names);
                offsets = new long[names.Length, NumZones + 1];
                while (stream.Position < stream.Length)
                {
                    int core = reader.ReadInt32(), row = reader.ReadInt32();
                    offsets[core, row] = stream.Position;
                    stream.Seek(8L * NumZones, SeekOrigin.Current);
                }
                if (stream.Position != stream.Length)
                    throw new InvalidDataException(path + " is cut short");
                IsValid = true;
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        /// <summary>A row (1-based) of the current matrix.</summary>
        public double[] this[int row] { get { return Read(Current(row), row); } }

        /// <summary>A row (1-based) of the named matrix, which becomes the current one.</summary>
        public double[] this[string name, int row] { get { return Read(Select(name, row), row); } }

        private double[] Read(int core, int row)
        {
            long key = (long)core * (NumZones + 1) + row;
            double[] data;
            if (!cache.TryGetValue(key, out data))
            {
                data = new double[NumZones];
                if (offsets[core, row] > 0)
                {
                    reader.BaseStream.Position = offsets[core, row];
                    Buffer.BlockCopy(reader.ReadBytes(8 * NumZones), 0, data, 0, 8 * NumZones);
                }
                if (cache.Count == CacheSize)
                    cache.Remove(cached.Dequeue());
                cache.Add(key, data);
                cached.Enqueue(key);
            }
            return (double[])data.Clone();
        }

        public override void Dispose()
        {
            reader?.Dispose();
        }
    }
}
