/*
 * Tests the IDataReference extension methods that match destination columns to source columns by
 * name, ignoring case. The resulting map is then used to copy a source row into a destination row.
 * Both references are built once for the fixture, and the copy test changes the destination's
 * data.
 */
using System;
using System.Collections.Generic;
using ModelFramework;
using NUnit.Framework;
using System.Collections;
using ModelFramework.Extensions;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class DataReferenceExtensionsTest
    {
        private IDataReference mdrDest;
        private IDataReference mdrSrc;

        [TestFixtureSetUp]
        public void Setup()
        {
            // Column names use mixed case so the mapping is forced to ignore case.
            mdrDest = new MemoryDataReference<int>("TestMDR1", 
                new string[] { "one", "tWo", "thrEE" });

            // initialize data that wouldn't throw an exception
            int[][] newData = new int[][] { new int[3], new int[3] };
            // Two rows of three zeros, sized to match the source so that the row copies have
            // somewhere to go.
            mdrDest.AllData = newData;

            mdrSrc = new MemoryDataReference<int>("TestMDR2",
                new string[] { "One", "threE", "two" });
            int[][] data = new int[][]
            {
                new int[]{ 1, 3, 2 },
                new int[]{ 10, 30, 20 }
            };

            mdrSrc.AllData = data;
        }

        [Test]
        public void MapDestinationColumnsFromSource_ReturnsCorrectMap_AndIsCaseInsensitive()
        {
            // map[i] is the source column for destination column i: "one" maps to 0, "tWo" to 2
            // ("two"), and "thrEE" to 1 ("threE").
            int?[] map = mdrDest.MapDestinationColumnsFromSource(mdrSrc);
            Assert.AreEqual(true, map[0].HasValue);
            Assert.AreEqual(true, map[1].HasValue);
            Assert.AreEqual(true, map[2].HasValue);
            Assert.AreEqual(0, map[0].Value);
            Assert.AreEqual(2, map[1].Value);
            Assert.AreEqual(1, map[2].Value);
        }

        [Test]
        public void MapDestinationColumnsFromSourceWithAliases_ReturnsCorrectMap()
        {
            // An empty alias dictionary gives the same map as passing no aliases.
            int?[] map = mdrDest.MapDestinationColumnsFromSource(mdrSrc, new Dictionary<string,string>());
            Assert.AreEqual(0, map[0].Value);
            Assert.AreEqual(2, map[1].Value);
            Assert.AreEqual(1, map[2].Value);
        }

        [Test]
        public void CopyMappedDataFromSource_CopiesCorrectData()
        {
            int?[] map = mdrDest.MapDestinationColumnsFromSource(mdrSrc, new Dictionary<string,string>());
            // Destination row 0 is filled from source row {1, 3, 2} through the map: dest[0] =
            // src[0] = 1, dest[1] = src[2] = 2, and dest[2] = src[1] = 3, which gives 1, 2, 3.
            mdrDest.CopyMappedDataFromSource(0, map, mdrSrc.AllData[0] as IList);
            var destFirstRow = mdrDest.AllData[0] as IList;
            Assert.AreEqual(1, Convert.ToInt32(destFirstRow[0]));
            Assert.AreEqual(2, Convert.ToInt32(destFirstRow[1]));
            Assert.AreEqual(3, Convert.ToInt32(destFirstRow[2]));

            // Row 1 is mapped the same way from {10, 30, 20}, which gives 10, 20, 30.
            mdrDest.CopyMappedDataFromSource(1, map, mdrSrc.AllData[1] as IList);
            var destSecondRow = mdrDest.AllData[1] as IList;
            Assert.AreEqual(10, Convert.ToInt32(destSecondRow[0]));
            Assert.AreEqual(20, Convert.ToInt32(destSecondRow[1]));
            Assert.AreEqual(30, Convert.ToInt32(destSecondRow[2]));
        }
    }
}
