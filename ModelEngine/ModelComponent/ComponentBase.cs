using System.Collections.Generic;
using ModelFramework;
using ModelFramework.Extensions;

namespace ModelComponent
{
    /// <summary>
    /// Helpers shared by the model components: time windows given as clock hours.
    /// </summary>
    public class ComponentBase
    {
        /// <summary>
        /// The slots from the one holding start to the one holding end, both included, wrapping
        /// past 03:00 when end is earlier than start.
        /// </summary>
        public List<TimeSlot> GetTimeSlotListFromStartAndEndTime(double start, double end)
        {
            var slots = new List<TimeSlot>();
            int last = (int)end.ToTimeSlotFrom24HrTime();
            for (int s = (int)start.ToTimeSlotFrom24HrTime(); ; s = (s + 1) % 48)
            {
                slots.Add((TimeSlot)s);
                if (s == last)
                {
                    return slots;
                }
            }
        }

        /// <summary>
        /// Counts, per slot, the windows covering it; creates the 48 counters on first use.
        /// </summary>
        public void TabulateTimePeriodCoverage(ref int[] coverage, double start, double end)
        {
            coverage = coverage ?? new int[48];
            foreach (TimeSlot slot in GetTimeSlotListFromStartAndEndTime(start, end))
            {
                coverage[(int)slot]++;
            }
        }

        /// <summary>
        /// Throws unless every slot of the day is covered by exactly one window; no windows at all
        /// (null) passes.
        /// </summary>
        public void CheckForFullDayCoverageOfMatrixTimePeriods(int[] coverage, string name)
        {
            for (int s = 0; coverage != null && s < 48; s++)
            {
                if (coverage[s] != 1)
                {
                    throw new ModelFrameworkException(string.Format(
                        "{0}: the half hour from {1:0.0} is covered by {2} matrix time periods instead of one",
                        name, ((TimeSlot)s).ToMidnightBased24HrTime(), coverage[s]));
                }
            }
        }
    }
}
