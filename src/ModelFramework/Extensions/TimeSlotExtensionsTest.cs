using ModelFramework;
using ModelFramework.Extensions;
using NUnit.Framework;

namespace Tests.ModelFramework.Extensions {
    [TestFixture]
    public class TimeSlotExtensionsTest {
        /// <summary>
        /// Slot 0 is 03:00, not midnight, so midnight maps to slot 42 and the day wraps after slot
        /// 47; index i holds the slot for hour i/2, e.g. index 7 (03:30) is slot 1.
        /// </summary>
        TimeSlot[] slotsFromMidnight = new TimeSlot[] {
            (TimeSlot)42, (TimeSlot)43, (TimeSlot)44, (TimeSlot)45, (TimeSlot)46, (TimeSlot)47, (TimeSlot)0,  (TimeSlot)1,  (TimeSlot)2,  (TimeSlot)3,  (TimeSlot)4,  (TimeSlot)5,  (TimeSlot)6,  (TimeSlot)7,  (TimeSlot)8,  (TimeSlot)9,  (TimeSlot)10, (TimeSlot)11, (TimeSlot)12, (TimeSlot)13, (TimeSlot)14, (TimeSlot)15,
            (TimeSlot)16, (TimeSlot)17, (TimeSlot)18, (TimeSlot)19, (TimeSlot)20, (TimeSlot)21, (TimeSlot)22, (TimeSlot)23, (TimeSlot)24, (TimeSlot)25, (TimeSlot)26, (TimeSlot)27, (TimeSlot)28, (TimeSlot)29, (TimeSlot)30, (TimeSlot)31, (TimeSlot)32, (TimeSlot)33, (TimeSlot)34, (TimeSlot)35, (TimeSlot)36, (TimeSlot)37,
            (TimeSlot)38, (TimeSlot)39, (TimeSlot)40, (TimeSlot)41
        };

        [Test]
        public void ToTimeSlotFrom24HrTime_ReturnsCorrectValues() {
            var counter = 0;
            
            // Steps of 0.5 are exact in binary, so the loop lands on 23.5 and runs exactly 48
            // times, one per entry of slotsFromMidnight.
            for(double i = 0; i <= 23.5; i += 0.5) {
                Assert.AreEqual(slotsFromMidnight[counter], i.ToTimeSlotFrom24HrTime());
                counter++;
            }
        }

        [Test]
        public void ToMidnightBased24HrTime_ReturnsCorrectValues() {
            var counter = 0;
            // Same 48 half-hours as above, checked in reverse: slot 42 must give back 0.0, not
            // 24.0.
            for(double i = 0; i <= 23.5; i += 0.5) {
                Assert.AreEqual(i, slotsFromMidnight[counter].ToMidnightBased24HrTime());
                counter++;
            }
        }
    }
}
