/*
 * Tests DbfDataChunker on household and person DBF data loaded by HouseholdDataUtilityTest.py,
 * with rows grouped by the zone column found through GetDataOffset. GetNextChunk moves to the next
 * zone that has rows. It hands those rows back through the ref list and the zone number through
 * the out value. GetMatchingChunk returns the rows for a requested zone, or an empty list when
 * that zone has none, and a later GetNextChunk carries on after that zone. The expected counts and
 * ids are tied to this data set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ModelComponent;
using ModelFramework;
using ModelFramework.Extensions;
using NUnit.Framework;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class DbfDataChunkerTest : ScriptTest
    {
        
        /// <summary>
        /// Held in fields rather than locals so TearDown can dispose them even when an assert fails
        /// partway through a test.
        /// </summary>
        private DbfDataChunker hhChunker;
        private DbfDataChunker personChunker;

        [SetUp]
        public void Setup()
        {
            
        }

        [TearDown]
        public void TearDown()
        {
            if(hhChunker != null) hhChunker.Dispose();
            if (personChunker != null) personChunker.Dispose();
            
        }

        [Test]
        public void GetsCorrectNumberOfHouseholdsForAZone()
        {
            var component = GenerateFromScript("HouseholdDataUtilityTest.py") as ModelComponentForTests;
            var hhData = component.DataReferences["Households"] as DbfDataReference;
            // The offset of the "HHZON" column is the key the households are grouped by.
            hhChunker = new DbfDataChunker(hhData, hhData.GetDataOffset("HHZON"));
            // Zone 1 has no households here, so the result is an empty list, not null, and it can
            // be passed straight to GetNextChunk by ref.
            var chunk = hhChunker.GetMatchingChunk(1);
            Assert.AreEqual(0, chunk.Count);
            int? zoneNum;
            // After the zone-1 lookup, the next chunk is zone 22, the first zone with rows,
            // holding 2 households.
            var result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(2, chunk.Count);
            Assert.AreEqual(22, zoneNum.Value);
            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(90, chunk.Count);
            Assert.AreEqual(26, zoneNum.Value);
            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(60, chunk.Count);
            Assert.AreEqual(32, zoneNum.Value);
            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(18, chunk.Count);
            Assert.AreEqual(35, zoneNum.Value);

            // Jumping ahead to zone 158 returns its 268 rows, and the following GetNextChunk lands
            // on 166, so zones 159 to 165 hold no households.
            chunk = hhChunker.GetMatchingChunk(158);
            Assert.AreEqual(268, chunk.Count);
            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(31, chunk.Count);
            Assert.AreEqual(166, zoneNum.Value);
            chunk = hhChunker.GetMatchingChunk(166);
            Assert.AreEqual(31, chunk.Count);
            // NZONES is the last zone, and it holds 417 households.
            chunk = hhChunker.GetMatchingChunk(component.NZONES);
            Assert.AreEqual(417, chunk.Count); //large chunk at end zone

        }

        [Test]
        public void GetNextChunk_ReturnsCorrectValuesForEndZones()
        {
            var component = GenerateFromScript("HouseholdDataUtilityTest.py") as ModelComponentForTests;
            var hhData = component.DataReferences["Households"] as DbfDataReference;
            var persons = component.DataReferences["Persons"] as DbfDataReference;
            hhChunker = new DbfDataChunker(hhData, hhData.GetDataOffset("HHZON"));
            // The list starts as null; GetNextChunk fills it through ref, so the caller need not
            // allocate it.
            List<IList> chunk = null;
            int? zoneNum;
            var result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(2, chunk.Count);
            Assert.AreEqual(22, zoneNum.Value);
            // A jump to zone 2949 returns 1385 rows, and the first one must carry hhid 818282,
            // which pins down the row order.
            chunk = hhChunker.GetMatchingChunk(2949);
            Assert.AreEqual(1385,chunk.Count);
            // Rows are untyped IList entries, so the field is converted before it is compared.
            Assert.AreEqual(818282, Convert.ToInt32(chunk[0][hhData.GetDataOffset("hhid")]));


            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(202, chunk.Count);
            Assert.AreEqual(2950, zoneNum.Value);
            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(630, chunk.Count);
            Assert.AreEqual(2951, zoneNum.Value);
            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(417, chunk.Count);
            Assert.AreEqual(component.NZONES, zoneNum.Value);
            // Past the last zone, GetNextChunk returns false with an empty list and a null zone,
            // so a loop can stop on the return value alone.
            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsFalse(result);
            Assert.AreEqual(0, chunk.Count);
            Assert.IsNull(zoneNum);
        }

        [Test]
        public void GetMatchingChunk_ReturnsCorrectValues()
        {
            var component = GenerateFromScript("HouseholdDataUtilityTest.py") as ModelComponentForTests;
            var hhData = component.DataReferences["Households"] as DbfDataReference;
            var persons = component.DataReferences["Persons"] as DbfDataReference;
            // "HHzon" here and "HHZON" above must both locate the zone column, since both give
            // zone 22 with 2 households.
            hhChunker = new DbfDataChunker(hhData, hhData.GetDataOffset("HHzon"));
            // The person chunker is keyed on the same zone column, so a zone taken from the
            // household chunks selects the matching persons.
            personChunker = new DbfDataChunker(persons, persons.GetDataOffset("HHzon"));
            List<IList> chunk = null;
            int? zoneNum;
            var result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(22, zoneNum.Value);
            Assert.AreEqual(2, chunk.Count);
            // Zone 22 has 2 households and 3 persons.
            var personChunk = personChunker.GetMatchingChunk(zoneNum.Value);
            Assert.IsNotNull(personChunk);
            Assert.AreEqual(3, personChunk.Count);

            result = hhChunker.GetNextChunk(ref chunk, out zoneNum);
            Assert.IsTrue(result);
            Assert.AreEqual(26, zoneNum.Value);
            Assert.AreEqual(90, chunk.Count);
            personChunk = personChunker.GetMatchingChunk(zoneNum.Value);
            Assert.IsNotNull(personChunk);
            // Zone 26 has 90 households and 126 persons.
            Assert.AreEqual(126, personChunk.Count);
        }

        [Test]
        public void GetMatchingChunk_ReturnsCorrectValuesWhenSkippingFirstZone()
        {
            var component = GenerateFromScript("HouseholdDataUtilityTest.py") as ModelComponentForTests;
            var persons = component.DataReferences["Persons"] as DbfDataReference;
            personChunker = new DbfDataChunker(persons, persons.GetDataOffset("HHzon"));
            // A fresh chunker can jump straight to zone 32 without first visiting zones 22 and 26,
            // and it returns that zone's 75 persons.
            var personChunk = personChunker.GetMatchingChunk(32);
            Assert.IsNotNull(personChunk);
            Assert.AreEqual(75, personChunk.Count);


        }



    }
}
