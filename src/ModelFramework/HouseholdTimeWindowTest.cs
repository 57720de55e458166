/*
 * NUnit tests for HouseholdTimeWindowCalculator, which is given PersonTourDaySlots schedules
 * registered as adults or children and asked for the largest shared free time of a pair among
 * adults, among children, across the household or across a mixed group. Each test builds fresh
 * schedules, adds at most one tour per person by arrival and return slot, registers each schedule
 * in its group and checks one query. Expected values are written as 48, a full day, or 48 minus a
 * slot number. Some tests add members with no tours to show that an idle pair can leave the full
 * 48 free.
 */
using System;
using NUnit.Framework;
using ModelFramework;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class HouseholdTimeWindowTest
    {
        /// <summary>
        /// Converts between clock times and slot offsets counted in half hours from 3 AM.
        /// </summary>
        private static class Time24
        {
            /// <summary>
            /// Example: 8:30 gives (5 % 24) * 2 + 1 = 11. Any nonzero minute adds one slot, so 8:15
            /// also gives 11. C# % keeps the sign of the dividend, so hours 0 to 2 give negative
            /// offsets (1:00 gives -4) instead of wrapping to the end of the day.
            /// </summary>
            public static int To3AMOffset(int hour24, int min)
            {
                return ((hour24 - 3) % 24) * 2 + (min == 0 ? 0 : 1);
            }

            /// <summary>
            /// Inverse of To3AMOffset for offsets from 0: offset 11 gives hour (11 + 6) / 2 = 8 and
            /// minute 30, so 8:30; offset 42 gives a 24-hour span, one full day.
            /// </summary>
            public static TimeSpan To24Hour(int offset3AM)
            {
                var hour24 = (offset3AM + 6) / 2;
                var min = (offset3AM % 2) * 30;
                return new TimeSpan(hour24, min, 0);
            }
        }

        /// <summary>
        /// Three children share a tour from slot 5 to 10, with c2 and c3 built from c1. With no
        /// adults the adult query gives the full 48, while the child and household queries both
        /// give 48 - 10 = 38.
        /// </summary>
        [Test]
        public void
            GetPairwiseMaxFreeTimeOverlapAcrossXXX_ForChildrenWithIdenticalTimes()
        {
            var calc = new HouseholdTimeWindowCalculator();
            var c1 = new PersonTourDaySlots();
            c1.AddTour(5, 10);
            calc.AddChildSchedule(c1);

            var c2 = new PersonTourDaySlots(c1);
            calc.AddChildSchedule(c2);

            var c3 = new PersonTourDaySlots(c1);
            calc.AddChildSchedule(c3);

            Assert.AreEqual(48, calc.GetPairwiseMaxFreeTimeOverlapAcrossAdults());
            Assert.AreEqual(48-10, calc.GetPairwiseMaxFreeTimeOverlapAcrossChildren());
            Assert.AreEqual(48 - 10, calc.GetPairwiseMaxFreeTimeOverlapAcrossHousehold());

        }

        // c1 and c2 are intertwined tours (tour stacking)
        [Test]
        [TestCase(0, 20, 10, 13, 8, 19, 48 - 19)]
        [TestCase(0, 3, 10, 13, 25, 40, 48 - 13)]
        [TestCase(0, 20, 10, 13, 25, 40, 48 - 20)]
        public void GetPairwiseMaxFreeTimeOverlapAcrossChildren(
            int arrC1, int retC1,
            int arrC2, int retC2,
            int arrC3, int retC3, int expected)
        {
            // Every case here fits one reading: take the later return slot of each pair of
            // children, then subtract the smallest of these from 48. In the first case the pair
            // returning at 13 and 19 has a later return of 19, below the 20 in any pair with the
            // first child, giving 29.
            var householdTimeWindowCalculator 
                = new HouseholdTimeWindowCalculator();

            var schedC1 = new PersonTourDaySlots();
            schedC1.AddTour(arrC1, retC1);
            householdTimeWindowCalculator.AddChildSchedule(schedC1);

            var schedC2 = new PersonTourDaySlots();
            schedC2.AddTour(arrC2, retC2);
            householdTimeWindowCalculator.AddChildSchedule(schedC2);

            var schedC3 = new PersonTourDaySlots();
            schedC3.AddTour(arrC3, retC3);
            householdTimeWindowCalculator.AddChildSchedule(schedC3);

            Assert.AreEqual(
                expected,
                householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossChildren());
        }

        // c1 and c2 are intertwined tours (tour stacking)
        [Test]
        [TestCase(0, 3, 10, 13, 25, 40, 48 - 13)]
        [TestCase(0, 14, 10, 30, 25, 40, 48 - 30)]
        [TestCase(0, 20, 10, 13, 8, 19, 48 - 20)]
        public void GetPairwiseMaxFreeTimeOverlapAcrossAdults(
            int arrA1, int retA1,
            int arrA2, int retA2,
            int arrC3, int retC3, int expected)
        {
            // Only the two adults form a pair, so returns 3 and 13 give 48 - 13 = 35, and returns
            // 14 and 30 give 48 - 30 = 18; the child's tour does not enter the adult result.
            var householdTimeWindowCalculator
                = new HouseholdTimeWindowCalculator();

            var schedA1 = new PersonTourDaySlots();
            schedA1.AddTour(arrA1, retA1);
            householdTimeWindowCalculator.AddAdultSchedule(schedA1);

            var schedA2 = new PersonTourDaySlots();
            schedA2.AddTour(arrA2, retA2);
            householdTimeWindowCalculator.AddAdultSchedule(schedA2);

            // irrelevant data (child wont have entire day anyway)
            var schedC3 = new PersonTourDaySlots();
            schedC3.AddTour(arrC3, retC3);
            householdTimeWindowCalculator.AddChildSchedule(schedC3);

            Assert.AreEqual(
                expected,
                householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossAdults());
        }

        [Test]
        [TestCase(0, 14, 10, 30, 25, 40, 48 - 14)]
        [TestCase(0, 3, 10, 13, 25, 40, 48 - 3)]
        [TestCase(0, 20, 10, 13, 8, 19, 48 - 13)]
        public void
            GetPairwiseMaxFreeTimeOverlapAcrossAdults_ReturnsCorrectValueWhen1HHMemberHasNoTours(
            int arrA1, int retA1,
            int arrA2, int retA2,
            int arrC3, int retC3, int expected)
        {
            // The tourless third adult pairs best with the adult who returns earlier, so the
            // expected value is 48 minus that return: returns 14 and 30 give 34, and returns 20
            // and 13 give 35.
            var householdTimeWindowCalculator
                = new HouseholdTimeWindowCalculator();

            var schedA1 = new PersonTourDaySlots();
            schedA1.AddTour(arrA1, retA1);
            householdTimeWindowCalculator.AddAdultSchedule(schedA1);

            var schedA2 = new PersonTourDaySlots();
            schedA2.AddTour(arrA2, retA2);
            householdTimeWindowCalculator.AddAdultSchedule(schedA2);

            // irrelevant data (child wont have entire day anyway)
            var schedC3 = new PersonTourDaySlots();
            schedC3.AddTour(arrC3, retC3);
            householdTimeWindowCalculator.AddChildSchedule(schedC3);

            var schedA3 = new PersonTourDaySlots();
            // no tours on this one
            householdTimeWindowCalculator.AddAdultSchedule(schedA3);

            Assert.AreEqual(
                expected,
                householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossAdults());
        }

        
        [TestCase(0, 3, 10, 13, 25, 40, 0)]
        [TestCase(0, 14, 10, 30, 25, 40, 0)]
        [TestCase(0, 20, 10, 13, 8, 19, 0)]
        [Test]
        public void
            GetPairwiseMaxFreeTimeOverlapAcrossHousehold_Returns48When1ChildAnd1AdultHaveNoTours(
            int arrA1, int retA1,
            int arrA2, int retA2,
            int arrC3, int retC3, int expected)
        {
            // Once a tourless adult and a tourless child are both present, the household result is
            // the full 48 in every case, whatever tours the other members carry.
            var householdTimeWindowCalculator
                = new HouseholdTimeWindowCalculator();

            var schedA1 = new PersonTourDaySlots();
            schedA1.AddTour(arrA1, retA1);
            householdTimeWindowCalculator.AddAdultSchedule(schedA1);

            var schedA2 = new PersonTourDaySlots();
            schedA2.AddTour(arrA2, retA2);
            householdTimeWindowCalculator.AddAdultSchedule(schedA2);

            var schedC3 = new PersonTourDaySlots();
            schedC3.AddTour(arrC3, retC3);
            householdTimeWindowCalculator.AddChildSchedule(schedC3);

            // with adult/child with no tours
            var schedA3 = new PersonTourDaySlots();
            householdTimeWindowCalculator.AddAdultSchedule(schedA3);
            var schedC4 = new PersonTourDaySlots();
            householdTimeWindowCalculator.AddChildSchedule(schedC4);

            Assert.AreEqual(
                48,
                householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossHousehold());
        }

        [Test]
        public void
            GetPairwiseMaxFreeTimeOverlapAcrossHousehold_Returns48ForSinglePersonWithNoSchedule()
        {
            var householdTimeWindowCalculator
                = new HouseholdTimeWindowCalculator();

            var schedA1 = new PersonTourDaySlots();
            householdTimeWindowCalculator.AddAdultSchedule(schedA1);

            // With a single member there is no pair, yet the query still returns a value, the
            // whole 48 for someone with no tours.
            var actual = householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossHousehold();

            Assert.AreEqual(48,actual);
        }

        [Test]
        public void
            GetPairwiseMaxFreeTimeOverlapAcrossHousehold_ReturnsCorrectMaxFreeBlockForSinglePerson()
        {
            var householdTimeWindowCalculator
                = new HouseholdTimeWindowCalculator();

            var schedA1 = new PersonTourDaySlots();
            // The slots are TimeSlot values here, while the other tests pass plain ints to
            // AddTour.
            schedA1.AddTour(TimeSlot.Slot16,TimeSlot.Slot24);
            householdTimeWindowCalculator.AddAdultSchedule(schedA1);

            // The expected 24 equals 48 - 24, the slots from the return to the end of the day,
            // which is more than the 16 slots before arrival.
            var actual = householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossHousehold();

            Assert.AreEqual(24, actual);
        }

        [Test]
        [TestCase(0, 20, 10, 13, 8, 19, 48)]
        [TestCase(0, 14, 10, 30, 25, 40, 48)]
        [TestCase(0, 3, 10, 13, 25, 40, 48)]
        public void
            GetMaxFreeTimeWindowAcrossHousehold_Succeeds(
            int arrA1, int retA1,
            int arrA2, int retA2,
            int arrC3, int retC3, int expected)
        {
            // Same setup as the test above it, but the expected value comes from each case, and
            // every case supplies 48 because the tourless adult and child are present.
            var householdTimeWindowCalculator
                = new HouseholdTimeWindowCalculator();

            var schedA1 = new PersonTourDaySlots();
            schedA1.AddTour(arrA1, retA1);
            householdTimeWindowCalculator.AddAdultSchedule(schedA1);

            var schedA2 = new PersonTourDaySlots();
            schedA2.AddTour(arrA2, retA2);
            householdTimeWindowCalculator.AddAdultSchedule(schedA2);

            // irrelevant data (child wont have entire day anyway)
            var schedC3 = new PersonTourDaySlots();
            schedC3.AddTour(arrC3, retC3);
            householdTimeWindowCalculator.AddChildSchedule(schedC3);

            // with adult/child with no tours
            var schedA3 = new PersonTourDaySlots();
            householdTimeWindowCalculator.AddAdultSchedule(schedA3);
            var schedC4 = new PersonTourDaySlots();
            householdTimeWindowCalculator.AddChildSchedule(schedC4);

            Assert.AreEqual(
                expected,
                householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossHousehold());
        }


        [Test]
        [TestCase(0, 20, 10, 13, 8, 19, 48 - 19)]
        [TestCase(0, 3, 10, 13, 25, 40, 48 - 25)]
        [TestCase(0, 14, 10, 30, 25, 40, 48 - 36)]
        public void
            GetMaxFreeTimeWindowAcrossMixedGroup_Succeeds(
            int arrA1, int retA1,
            int arrA2, int retA2,
            int arrC3, int retC3, int expected)
        {
            // This query receives two adults and one child with no tourless member, and expects
            // 29, 23 and 12 for the three cases.
            var householdTimeWindowCalculator
                = new HouseholdTimeWindowCalculator();

            var schedA1 = new PersonTourDaySlots();
            schedA1.AddTour(arrA1, retA1);
            householdTimeWindowCalculator.AddAdultSchedule(schedA1);

            var schedA2 = new PersonTourDaySlots();
            schedA2.AddTour(arrA2, retA2);
            householdTimeWindowCalculator.AddAdultSchedule(schedA2);

            var schedC3 = new PersonTourDaySlots();
            schedC3.AddTour(arrC3, retC3);
            householdTimeWindowCalculator.AddChildSchedule(schedC3);

            Assert.AreEqual(
                expected,
                householdTimeWindowCalculator.GetPairwiseMaxFreeTimeOverlapAcrossMixedGroup());
        }
    }
}
