using System;
using System.Collections;
using System.Collections.Generic;

namespace ModelFramework
{
    /// <summary>
    /// Reads a DBF reference sorted by a zone column forward, one zone's run of rows (a chunk) at a
    /// time, without loading the whole file. Zones must be asked for in ascending order.
    /// </summary>
    public class DbfDataChunker : IDisposable
    {
        private readonly IEnumerator<IList> rows;
        private readonly int zoneColumn;
        private IList pending;
        private bool ended;
        private int? currentZone;
        private List<IList> currentChunk = new List<IList>();

        public DbfDataChunker(DbfDataReference reference, int zoneColumn)
        {
            rows = reference.GetEnumerator();
            this.zoneColumn = zoneColumn;
        }

        /// <summary>
        /// The chunk after the last one read: true with its rows and zone, or false with an empty
        /// chunk and a null zone past the last zone.
        /// </summary>
        public bool GetNextChunk(ref List<IList> chunk, out int? zone)
        {
            if (Peek() == null)
            {
                chunk = new List<IList>();
                zone = null;
                return false;
            }
            chunk = ReadChunk();
            zone = currentZone;
            return true;
        }

        /// <summary>The rows of the zone, skipping those before it; empty when it has none.</summary>
        public List<IList> GetMatchingChunk(int zone)
        {
            if (currentZone == zone)
            {
                return currentChunk;
            }
            while (Peek() != null && ZoneOf(pending) < zone)
            {
                ReadChunk();
            }
            return Peek() != null && ZoneOf(pending) == zone ? ReadChunk() : new List<IList>();
        }

        public void Dispose()
        {
            rows.Dispose();
        }

        private int ZoneOf(IList row)
        {
            return Convert.ToInt32(row[zoneColumn]);
        }

        /// <summary>The first row not yet in a chunk, or null at the end.</summary>
        private IList Peek()
        {
            if (pending == null && !ended)
            {
                ended = !rows.MoveNext();
                pending = ended ? null : rows.Current;
            }
            return pending;
        }

        /// <summary>Reads the run of rows that share the pending row's zone and makes it current.</summary>
        private List<IList> ReadChunk()
        {
            currentZone = ZoneOf(pending);
            currentChunk = new List<IList>();
            while (Peek() != null && ZoneOf(pending) == currentZone)
            {
                currentChunk.Add(pending);
                pending = null;
            }
            return currentChunk;
        }
    }
}
