using System.Collections.Generic;
using System.Linq;
using Utils;

namespace ModelFramework
{
    /// <summary>
    /// The longest free time window that two members of a household share, over the pairs of a
    /// group: adults, children, the whole household, or adult-child pairs. A group of one gives
    /// that member's longest free block; an empty group the whole day.
    /// </summary>
    public class HouseholdTimeWindowCalculator
    {
        private readonly List<PersonTourDaySlots> adults = new List<PersonTourDaySlots>();
        private readonly List<PersonTourDaySlots> children = new List<PersonTourDaySlots>();

        public void AddAdultSchedule(PersonTourDaySlots schedule)
        {
            adults.Add(schedule);
        }

        public void AddChildSchedule(PersonTourDaySlots schedule)
        {
            children.Add(schedule);
        }

        public int GetPairwiseMaxFreeTimeOverlapAcrossAdults()
        {
            return MaxOverPairs(adults);
        }

        public int GetPairwiseMaxFreeTimeOverlapAcrossChildren()
        {
            return MaxOverPairs(children);
        }

        public int GetPairwiseMaxFreeTimeOverlapAcrossHousehold()
        {
            return MaxOverPairs(adults.Concat(children).ToList());
        }

        public int GetPairwiseMaxFreeTimeOverlapAcrossMixedGroup()
        {
            return MaxOverPairs(new PairwiseCollection<PersonTourDaySlots>(adults, children));
        }

        private static int MaxOverPairs(List<PersonTourDaySlots> group)
        {
            return group.Count == 1 ? group[0].GetMaxFreeBlock() : MaxOverPairs(new PairwiseCollection<PersonTourDaySlots>(group));
        }

        private static int MaxOverPairs(IEnumerable<Pair<PersonTourDaySlots, PersonTourDaySlots>> pairs)
        {
            return pairs.Select(p => p.A.GetMaxCommonFreeBlock(p.B)).DefaultIfEmpty(48).Max();
        }
    }
}
