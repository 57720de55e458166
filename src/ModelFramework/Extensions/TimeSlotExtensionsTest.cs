/*
 * Checks that the conversions between TimeSlot and 24-hour clock time are inverses over a full day
 * in half-hour steps. One lookup table holds the expected slot for each half hour from midnight.
 * One test converts hours to slots and the other converts slots back to hours.
 */
using ModelFramework;
using ModelFramework.Extensions;
using NUnit.Framework;

namespace Tests.ModelFramework.Extensions {
    [TestFixture]
    public class TimeSlotExtensionsTest {
        /// <summary>
        /// Index k is the half hour k·0.5 hours after midnight. Midnight is Slot42, so Slot0 is at
        /// index 6, which is 3.0 hours.
        /// </summary>
        TimeSlot[] slotsFromMidnight = new TimeSlot[] {
            TimeSlot.Slot42, TimeSlot.Slot43, TimeSlot.Slot44, TimeSlot.Slot45, TimeSlot.Slot46, TimeSlot.Slot47, TimeSlot.Slot0,  TimeSlot.Slot1,  TimeSlot.Slot2,  TimeSlot.Slot3,  TimeSlot.Slot4,  TimeSlot.Slot5,  TimeSlot.Slot6,  TimeSlot.Slot7,  TimeSlot.Slot8,  TimeSlot.Slot9,  TimeSlot.Slot10, TimeSlot.Slot11, TimeSlot.Slot12, TimeSlot.Slot13, TimeSlot.Slot14, TimeSlot.Slot15,
            TimeSlot.Slot16, TimeSlot.Slot17, TimeSlot.Slot18, TimeSlot.Slot19, TimeSlot.Slot20, TimeSlot.Slot21, TimeSlot.Slot22, TimeSlot.Slot23, TimeSlot.Slot24, TimeSlot.Slot25, TimeSlot.Slot26, TimeSlot.Slot27, TimeSlot.Slot28, TimeSlot.Slot29, TimeSlot.Slot30, TimeSlot.Slot31, TimeSlot.Slot32, TimeSlot.Slot33, TimeSlot.Slot34, TimeSlot.Slot35, TimeSlot.Slot36, TimeSlot.Slot37,
            TimeSlot.Slot38, TimeSlot.Slot39, TimeSlot.Slot40, TimeSlot.Slot41
        };

        [Test]
        public void ToTimeSlotFrom24HrTime_ReturnsCorrectValues() {
            var counter = 0;
            
            // The loop makes 48 passes, from 0 to 23.5. Steps of 0.5 are exact in binary doubles,
            // so the loop variable never drifts and reaches 23.5 exactly.
            for(double i = 0; i <= 23.5; i += 0.5) {
                Assert.AreEqual(slotsFromMidnight[counter], i.ToTimeSlotFrom24HrTime());
                counter++;
            }
        }

        [Test]
        public void ToMidnightBased24HrTime_ReturnsCorrectValues() {
            var counter = 0;
            for(double i = 0; i <= 23.5; i += 0.5) {
                // Exact equality on doubles holds here only because every half-hour value is
                // represented exactly.
                Assert.AreEqual(i, slotsFromMidnight[counter].ToMidnightBased24HrTime());
                counter++;
            }
        }
    }
}
