using System;
using System.Linq;

namespace ModelFramework
{
    /// <summary>
    /// A person's day as three 48-bit maps, bit t for slot t (counted from 03:00): the slots used
    /// strictly inside tours, the slots where tours start (arrive) and where they end (depart).
    /// A tour's end slots stay free for adjacent tours; a slot where one tour ends and another
    /// starts, or a one-slot tour, is taken.
    /// </summary>
    public class PersonTourDaySlots
    {
        private const int Slots = 48;
        private const ulong AllSlots = (1UL << Slots) - 1;
        /// <summary>12:00 to 17:00.</summary>
        private const int AfternoonStart = 18, AfternoonEnd = 28;

        private ulong used, arrive, depart;

        public PersonTourDaySlots()
        {
        }

        public PersonTourDaySlots(ulong usedSlots, ulong arriveSlots, ulong departSlots)
        {
            used = usedSlots;
            arrive = arriveSlots;
            depart = departSlots;
        }

        public PersonTourDaySlots(PersonTourDaySlots other) : this(other.used, other.arrive, other.depart)
        {
        }

        public bool NoTimeSlotUsage
        {
            get { return (used | arrive | depart) == 0; }
        }

        public bool[] UnavailablePeriods3AMBased
        {
            get { return Enumerable.Range(0, Slots).Select(t => (Unavailable >> t & 1) == 1).ToArray(); }
        }

        public int[] ArrivalPeriods3AMBased
        {
            get { return Enumerable.Range(0, Slots).Select(t => (int)(arrive >> t & 1)).ToArray(); }
        }

        public int[] DeparturePeriods3AMBased
        {
            get { return Enumerable.Range(0, Slots).Select(t => (int)(depart >> t & 1)).ToArray(); }
        }

        private ulong Unavailable
        {
            get { return used | (arrive & depart); }
        }

        public void ExportBitwiseEncodedValues(out ulong usedSlots, out ulong arriveSlots, out ulong departSlots)
        {
            usedSlots = used;
            arriveSlots = arrive;
            departSlots = depart;
        }

        public void AddTour(TimeSlot arrival, TimeSlot departure)
        {
            AddTour((int)arrival, (int)departure);
        }

        /// <summary>
        /// Adds a tour from slot arrival to slot departure. Throws ArgumentException when the tour
        /// runs backwards, when its interior holds any slot of another tour, when an end slot lies
        /// inside another tour, or when a tour of two or more slots repeats another's ends.
        /// </summary>
        public void AddTour(int arrival, int departure)
        {
            if (arrival < 0 || departure >= Slots || arrival > departure)
            {
                throw new ArgumentException(string.Format("Tour {0}-{1} is not within the day", arrival, departure));
            }
            if (!IsAvailable(arrival, departure))
            {
                throw new ArgumentException(string.Format("Tour {0}-{1} overlaps an existing tour", arrival, departure));
            }
            ulong first = 1UL << arrival, last = 1UL << departure;
            used |= (last - 1) & ~((first << 1) - 1);
            arrive |= first;
            depart |= last;
        }

        /// <summary>Whether AddTour would take the tour (arrival no later than departure, both within the day).</summary>
        public bool IsAvailable(int arrival, int departure)
        {
            ulong first = 1UL << arrival, last = 1UL << departure;
            ulong interior = (last - 1) & ~((first << 1) - 1);
            return (interior & (used | arrive | depart)) == 0 && ((first | last) & used) == 0
                && !(arrival < departure && (arrive & first) != 0 && (depart & last) != 0);
        }

        /// <summary>The number of free slots.</summary>
        public int GetAllFreeSlots()
        {
            return Count(~Unavailable & AllSlots);
        }

        /// <summary>The number of free slots from 12:00 to 17:00.</summary>
        public int GetAfternoonFreeTime()
        {
            return Count(~Unavailable & ((1UL << AfternoonEnd) - (1UL << AfternoonStart)));
        }

        /// <summary>The longest run of consecutive free slots.</summary>
        public int GetMaxFreeBlock()
        {
            return LongestRun(~Unavailable & AllSlots);
        }

        /// <summary>The longest run of consecutive slots free for both this person and other.</summary>
        public int GetMaxCommonFreeBlock(PersonTourDaySlots other)
        {
            return LongestRun(~(Unavailable | other.Unavailable) & AllSlots);
        }

        private static int Count(ulong bits)
        {
            int n = 0;
            for (; bits != 0; bits &= bits - 1)
            {
                n++;
            }
            return n;
        }

        private static int LongestRun(ulong bits)
        {
            int n = 0;
            for (; bits != 0; bits &= bits << 1)
            {
                n++;
            }
            return n;
        }
    }
}
