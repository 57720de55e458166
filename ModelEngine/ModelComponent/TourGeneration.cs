using System;
using System.Collections.Generic;
using System.Linq;
using Data.Ct2012;
using ModelComponent.Extensions;

namespace ModelComponent
{
    /// <summary>
    /// Tour generation over TourGenerationEnum: a ChoiceComponent whose alternatives are patterns,
    /// valued by their names (MealShopping), each making the tours that GetSubTourArray counts, in
    /// the order meal, shopping, personal business, social/recreation, escort, work.
    /// </summary>
    public class TourGeneration : ChoiceComponent
    {
        private static readonly TourPurpose[] Purposes =
        {
            TourPurpose.Meal, TourPurpose.Shopping, TourPurpose.PersonalBusiness, TourPurpose.SocialRecreation, TourPurpose.Escort, TourPurpose.Work
        };

        protected override IEnumerable<int> ToursOf(AlternativeSpecification alternative)
        {
            int[] counts = ((TourGenerationEnum)Enum.Parse(typeof(TourGenerationEnum), Convert.ToString(alternative.Value))).GetSubTourArray();
            return counts.SelectMany((count, i) => Enumerable.Repeat((int)Purposes[i], count));
        }
    }

    /// <summary>Individual non-mandatory tours other than escort, from home.</summary>
    public class TourDestinationChoiceIndNonMnd : TourDestinationChoice
    {
    }

    /// <summary>Individual escort tours, from home.</summary>
    public class TourDestinationChoiceINMEscort : TourDestinationChoice
    {
    }
}
