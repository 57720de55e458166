namespace ModelFramework.Extensions
{
    /// <summary>
    /// Conversions between clock hours (0.0 = midnight, in half-hour steps) and time slots.
    /// </summary>
    public static class TimeSlotExtensions
    {
        /// <summary>The slot holding the given hour of the day; 0.0 gives Slot42.</summary>
        public static TimeSlot ToTimeSlotFrom24HrTime(this double hour)
        {
            return (TimeSlot)(((int)(hour * 2) + 42) % 48);
        }

        /// <summary>The hour at which the slot starts, from 0.0 (Slot42) to 23.5.</summary>
        public static double ToMidnightBased24HrTime(this TimeSlot slot)
        {
            return ((int)slot + 6) % 48 / 2.0;
        }
    }
}
