/*
 * Exercises PersonTourDaySlots, a 48-period day profile. A profile is built either from three
 * 48-bit masks (used, arrival and departure periods) or by adding tours one at a time. The tests
 * check that the masks survive export and a write-and-read through a DBF file. They check that
 * AddTour rejects identical or overlapping tours but allows tours that only share an endpoint.
 * They also check that the free-time queries return the expected counts. In the masks, bit 0 (the
 * rightmost) stands for period 0, and a tour marks as used only the periods strictly between its
 * arrival and departure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelFramework;
using NUnit.Framework;
using SocialExplorer.IO.FastDBF;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class PersonTourDaySlotsTest
    {
        #region Methods (18) 

        [Test]
        public void BitwiseEncodingDecodingCycleReturnsOriginal()
        {
            // Each 48-character string is parsed in base 2, so its rightmost character becomes bit
            // 0; these are the same three masks that BitwiseEncodingProducesValidPeriods checks
            // period by period.
            ulong usedSlots = Convert.ToUInt64("000000001111111100000001111000000001111100000000", 2);
            ulong arriveSlots = Convert.ToUInt64("000000000000000010000000000100000000000010000000", 2);
            ulong departSlots = Convert.ToUInt64("000000010000000000000010000000000010000000000000", 2);
            PersonTourDaySlots result = new PersonTourDaySlots(usedSlots, arriveSlots, departSlots);
            ulong outputUsedSlots = 0;
            ulong outputArriveSlots = 0;
            ulong outputDepartSlots = 0;
            // Passing through the constructor and ExportBitwiseEncodedValues must return identical
            // masks, so no bit may be dropped or added on the way in or out.
            result.ExportBitwiseEncodedValues(out outputUsedSlots, out outputArriveSlots, out outputDepartSlots);
            Assert.AreEqual(usedSlots, outputUsedSlots);
            Assert.AreEqual(arriveSlots, outputArriveSlots);
            Assert.AreEqual(departSlots, outputDepartSlots);
        }

        [Test]
        public void BitwiseEncodingProducesValidPeriods()
        {
            ulong usedSlots = Convert.ToUInt64("000000001111111100000001111000000001111100000000", 2);
            ulong arriveSlots = Convert.ToUInt64("000000000000000010000000000100000000000010000000", 2);
            ulong departSlots = Convert.ToUInt64("000000010000000000000010000000000010000000000000", 2);

            // The periods these masks encode: for the first tour, arrival bit 7 and departure bit
            // 13 leave periods 8 to 12 used, matching bits 8 to 12 of usedSlots.
            List<int> arrive = new List<int>() { 7, 20, 31 };
            List<int> depart = new List<int>() { 13, 25, 40 };
            int[] used = new int[48];
            int k, t;
            for (k=0; k<arrive.Count; k++)
            {
                // Endpoints are excluded: the loop starts one past the arrival and stops before
                // the departure.
                for (t = arrive[k] + 1; t < depart[k]; t++)
                    used[t] = 1;
            }
            PersonTourDaySlots result = new PersonTourDaySlots(usedSlots, arriveSlots, departSlots);
            for(t = 0; t< 48; t++){
                // UnavailablePeriods3AMBased holds booleans, while the arrival and departure
                // arrays hold 0 or 1 per period, hence the two kinds of comparison.
                Assert.IsTrue(result.UnavailablePeriods3AMBased[t] == (used[t]==1));
                Assert.IsTrue(result.ArrivalPeriods3AMBased[t] == (arrive.Contains(t) ? 1 : 0));
                Assert.IsTrue(result.DeparturePeriods3AMBased[t] == (depart.Contains(t) ? 1 : 0));
            }
        }


        /// Identical 3-slot tours are not allowed in our system
        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void AddTour_ThrowsForIdenticalToursWhereDepartureIsNextSlotAfterArrival()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            // Two tours with the same arrival and departure are rejected even when no period lies
            // strictly between them.
            profile.AddTour(10, 11);
            profile.AddTour(10, 11); // identical tour
        }

        /// Identical 3-slot tours are not allowed in our system
        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void AddTour_ThrowsForIdentical3SlotTours()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(10, 12);
            profile.AddTour(10, 12); // identical 3 slot tour
        }

        /// Overlapping tours are not allowed in our system
        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void AddTour_ThrowsForOverlappingTours()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            // The tour from 0 to 11 covers periods 1 to 10, so a tour arriving at 10 overlaps it
            // even though both depart at 11.
            profile.AddTour(0, 11);
            profile.AddTour(10, 11); // tour overlapping the existing tour
        }

        /// One tour's time slots are entirely within existing tour.
        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void AddTour_ThrowsForTourThatInternallyOverlapsExistingTour()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(0, 11);
            profile.AddTour(5, 5); // 1 slot tour overlaps 12 slot tour internally
        }

        /// A single-slot tour can share an endpoint with another tour.
        [Test]
        public void AddTour_AllowsSingleSlotTourSharingEndPointWithExistingTour()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(11, 22);
            profile.AddTour(11, 11); // 1 slot tour with end point matching start of 12 slot tour
        }

        /// A tour can overlap with an existing single-slot tour at its start point so long as
        /// the latter is of a smaller duration than the former
        [Test]
        public void AddTour_AllowsTourWhoseArrivalIntervalMatchesASingleSlotTourPreviouslyAdded()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(11, 11);
            // Order of insertion does not matter: the single-slot tour may be added before the
            // longer tour that starts on it.
            profile.AddTour(11, 22); // 12-slot tour with start point overlap with 1-slot tour
        }

        /// A tour can overlap with an existing single-slot tour at its end point so long as
        /// the latter is of a smaller duration than the former.
        [Test]
        public void AddTour_AllowsTourWhoseDepartureIntervalMatchesASingleSlotTourPreviouslyAdded()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(22, 22);
            profile.AddTour(11, 22); // 12-slot tour with end point overlap with 1-slot tour
        }

        [Test]
        public void AdjacentToursAreHandledCorrectly()
        {
            // Each tour shares its endpoint with the next, which AddTour accepts; the final
            // single-slot tour sits on the first tour's arrival period.
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(5, 11);
            profile.AddTour(11, 12);
            profile.AddTour(12, 22);
            profile.AddTour(22, 23);
            profile.AddTour(5, 5); // mimics removal of tour 1
        }

        [Test]
        [TestCase(0, 47, 1)]
        [TestCase(40, 43, 8)]
        [TestCase(0, 3, 10)]
        [TestCase(43, 43, 8)]
        public void GetMaxCommonFreeBlock(int arrive, int depart, int expected)
        {
            // The tours 5–7 and 14–38 use period 6 and periods 15 to 37, leaving free runs 0–5,
            // 7–14 and 38–47. With arrival 0 and departure 3, the other profile frees periods 0
            // and 3–47, so the longest run free in both is 38–47, which is ten periods.
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(5, 7);
            profile.AddTour(14, 38);
            PersonTourDaySlots profileObj = new PersonTourDaySlots();
            profileObj.AddTour(arrive, depart);
            // With a tour from 43 to 43, the single slot blocks period 43, so the run 7–14 (8
            // periods) beats 38–42 (5). With a tour from 0 to 47, only periods 0 and 47 stay free
            // in the other profile, giving 1.
            int mcfb = profile.GetMaxCommonFreeBlock(profileObj);
            Assert.AreEqual(expected, mcfb);
        }

        /// Tests the simple case of max free block
        [Test]
        [TestCase(0, 47, 1)]
        [TestCase(0, 3, 45)]
        [TestCase(43, 43, 43)]
        [TestCase(40, 43, 41)]
        public void GetMaxFreeBlock(int arrive, int depart, int expected)
        {
            // The expected values count the endpoints of a multi-slot tour as free. A tour from 40
            // to 43 leaves 0–40, which is 41 periods, and one from 0 to 3 leaves 3–47, which is
            // 45. A single-slot tour at 43 blocks its own period, leaving 0–42, which is 43.
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(arrive, depart);
            int mcfb = profile.GetMaxFreeBlock();
            Assert.AreEqual(expected, mcfb);
        }

        [Test]
        public void GetAllFreeSlots()
        {
            PersonTourDaySlots profile = new PersonTourDaySlots();
            // The tour from 6 to 18 uses periods 7 to 17, so 48 − 11 = 37 periods stay free;
            // adding 28 to 42 uses 29 to 41, another 13, leaving 24.
            profile.AddTour(6, 18);
            int total = 37;
            Assert.AreEqual(total, profile.GetAllFreeSlots());
            profile.AddTour(28, 42);
            total = 24;
            Assert.AreEqual(total, profile.GetAllFreeSlots());
        }

        [Test]
        public void GetAfternoonFreeTime()
        {
            // The drop from 10 to 8 means that two of the periods 26 to 41 used by the second tour
            // fall within the afternoon window.
            PersonTourDaySlots profile = new PersonTourDaySlots();
            profile.AddTour(6, 18);
            int total = 10;
            Assert.AreEqual(total, profile.GetAfternoonFreeTime());
            profile.AddTour(25, 42);
            total = 8;
            Assert.AreEqual(total, profile.GetAfternoonFreeTime());
        }

        [Test]
        public void NoTimeSlotUsage_ReturnsTrueForEmptyProfile()
        {
            PersonTourDaySlots result = new PersonTourDaySlots();
            Assert.IsTrue(result.NoTimeSlotUsage);
        }

        [Test]
        public void NoTimeSlotUsage_ReturnsCorrectValuesForBitmapConstructor()
        {
            PersonTourDaySlots result = new PersonTourDaySlots(4, 2, 8);
            Assert.IsFalse(result.NoTimeSlotUsage);
            result = new PersonTourDaySlots(0, 0, 0);
            Assert.IsTrue(result.NoTimeSlotUsage);
            // The used mask is zero, but with arrival and departure bits set the profile still
            // reports usage, so the check looks beyond the used mask.
            result = new PersonTourDaySlots(0, 1, 2);
            Assert.IsFalse(result.NoTimeSlotUsage);
        }

        [Test]
        public void NoTimeSlotUsage_ReturnsCorrectValuesForCopyConstructor()
        {
            PersonTourDaySlots main = new PersonTourDaySlots(4, 2, 8);
            // The copy constructor must carry the usage state across for both a non-empty source
            // and an all-zero source.
            PersonTourDaySlots result = new PersonTourDaySlots(main);
            Assert.IsFalse(result.NoTimeSlotUsage);
            main = new PersonTourDaySlots(0, 0, 0);
            result = new PersonTourDaySlots(main);
            Assert.IsTrue(result.NoTimeSlotUsage);
        }

        /// Confirms that correct data are written to and read from a .dbf file.
        [Test]
        public void EncodingDecodingCycleViaDbfFile()
        {
            string temppath = Path.GetTempPath();
            // A random name under the temp folder, with its extension replaced by .dbf, keeps
            // separate runs from writing to the same file.
            string tempfile = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".dbf";
            string tempdbf = Path.Combine(temppath, tempfile);
            // Declared outside the try so that the finally block can close the reading handle if a
            // read or assertion throws midway.
            DbfFile tempfile2 = null;

            try
            {
                DbfFile tempfile1 = new DbfFile();
                tempfile1.Open(tempdbf, FileMode.Create);

                // Sixteen decimal digits hold any 48-bit mask: the largest, 2^48 − 1 =
                // 281474976710655, has 15 digits.
                DbfColumn column1 = new DbfColumn("usedSlots", DbfColumn.DbfColumnType.Number, 16, 0); // up to 16 digits
                DbfColumn column2 = new DbfColumn("arriveSlots", DbfColumn.DbfColumnType.Number, 16, 0);
                DbfColumn column3 = new DbfColumn("departSlots", DbfColumn.DbfColumnType.Number, 16, 0);
                tempfile1.Header.AddColumn(column1);
                tempfile1.Header.AddColumn(column2);
                tempfile1.Header.AddColumn(column3);
                DbfRecord record = new DbfRecord(tempfile1.Header);
                // There's probably a syntax for setting values when first constructing a DbfRecord,
                // but I didn't figure it out.  (And it doesn't matter too much.)
                record.AllowDecimalTruncate = true; // not 100 percent sure what this does.

                ulong outputUsedSlots;
                ulong outputArriveSlots;
                ulong outputDepartSlots;

                PersonTourDaySlots tsou1 = new PersonTourDaySlots();
                tsou1.AddTour(0, 47);
                tsou1.ExportBitwiseEncodedValues(out outputUsedSlots, out outputArriveSlots, out outputDepartSlots);
                // The masks are stored as decimal text in numeric columns and are parsed back with
                // Convert.ToUInt64 when read.
                record[0] = outputUsedSlots.ToString();
                record[1] = outputArriveSlots.ToString();
                record[2] = outputDepartSlots.ToString();

                // Prepending 48 zeros and then keeping the last 48 characters pads each printed
                // mask to full width, so period 0 is always the rightmost digit.
                string debugging1 = "000000000000000000000000000000000000000000000000"; // max length - 48 chars

                Console.WriteLine("time runs from right to left");
                // Convert.ToString has a base-2 overload for long but not for ulong; a 48-bit
                // value fits in a long without changing sign.
                string debugging2 = debugging1 + Convert.ToString((long)outputUsedSlots, 2);
                debugging2 = debugging2.Substring(debugging2.Length - 48);
                Console.WriteLine("used slots = {0}", debugging2);
                debugging2 = debugging1 + Convert.ToString((long)outputArriveSlots, 2);
                debugging2 = debugging2.Substring(debugging2.Length - 48);
                Console.WriteLine("arrive slots={0}", debugging2);
                debugging2 = debugging1 + Convert.ToString((long)outputDepartSlots, 2);
                debugging2 = debugging2.Substring(debugging2.Length - 48);
                Console.WriteLine("depart slots={0}", debugging2);
                tempfile1.Write(record, true);

                PersonTourDaySlots tsou2 = new PersonTourDaySlots();
                // Five tours, chained at shared endpoints except between 10 and 11, produce masks
                // with several arrival and departure bits to carry through the file.
                tsou2.AddTour(0, 10);
                tsou2.AddTour(11, 20);
                tsou2.AddTour(20, 30);
                tsou2.AddTour(30, 40);
                tsou2.AddTour(40, 47);
                tsou2.ExportBitwiseEncodedValues(out outputUsedSlots, out outputArriveSlots, out outputDepartSlots);
                record[0] = outputUsedSlots.ToString();
                record[1] = outputArriveSlots.ToString();
                record[2] = outputDepartSlots.ToString();
                Console.WriteLine("time runs from right to left");
                debugging2 = debugging1 + Convert.ToString((long)outputUsedSlots, 2);
                debugging2 = debugging2.Substring(debugging2.Length - 48);
                Console.WriteLine("used slots = {0}", debugging2);
                debugging2 = debugging1 + Convert.ToString((long)outputArriveSlots, 2);
                debugging2 = debugging2.Substring(debugging2.Length - 48);
                Console.WriteLine("arrive slots={0}", debugging2);
                debugging2 = debugging1 + Convert.ToString((long)outputDepartSlots, 2);
                debugging2 = debugging2.Substring(debugging2.Length - 48);
                Console.WriteLine("depart slots={0}", debugging2);
                tempfile1.Write(record, true);

                tempfile1.Close();
                tempfile1 = null;

                // testing
                tempfile2 = new DbfFile();
                tempfile2.Open(tempdbf, FileMode.Open);
                DbfHeader header = tempfile2.Header;
                DbfRecord record2 = new DbfRecord(header);

                ulong importUsedSlots;
                ulong importArriveSlots;
                ulong importDepartSlots;

                // Record 0 holds tsou1's masks and ReadNext then returns tsou2's, matching the
                // order in which they were written.
                tempfile2.Read(0, record2);
                importUsedSlots = Convert.ToUInt64(record2[0]);
                importArriveSlots = Convert.ToUInt64(record2[1]);
                importDepartSlots = Convert.ToUInt64(record2[2]);
                tsou1.ExportBitwiseEncodedValues(out outputUsedSlots, out outputArriveSlots, out outputDepartSlots);
                Assert.AreEqual(outputUsedSlots, importUsedSlots);
                Assert.AreEqual(outputArriveSlots, importArriveSlots);
                Assert.AreEqual(outputDepartSlots, importDepartSlots);

                tempfile2.ReadNext(record2);
                importUsedSlots = Convert.ToUInt64(record2[0]);
                importArriveSlots = Convert.ToUInt64(record2[1]);
                importDepartSlots = Convert.ToUInt64(record2[2]);
                tsou2.ExportBitwiseEncodedValues(out outputUsedSlots, out outputArriveSlots, out outputDepartSlots);
                Assert.AreEqual(outputUsedSlots, importUsedSlots);
                Assert.AreEqual(outputArriveSlots, importArriveSlots);
                Assert.AreEqual(outputDepartSlots, importDepartSlots);

                tempfile2.Close();
                tempfile2 = null;

            }
            finally // this is run even if the "try" block returns.
            {
                // tempfile2 is set to null after a normal close, so this call only closes it when
                // something threw first; File.Delete does not throw if the file is already gone.
                tempfile2?.Close();
                File.Delete(tempdbf);
            }
        }

        #endregion Methods 
    }
}
