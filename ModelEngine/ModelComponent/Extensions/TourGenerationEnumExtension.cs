using System;
using System.Text.RegularExpressions;

namespace ModelComponent.Extensions
{
    /// <summary>
    /// Tour counts by purpose for a TourGenerationEnum pattern; the constants index the array.
    /// </summary>
    public static class TourGenerationEnumExtension
    {
        public const int iMeal = 0, iShop = 1, iPB = 2, iSRec = 3, iEsc = 4, iWork = 5;

        private static readonly string[] purposes = { "Meal", "Shopping", "PB", "SocRec", "Escort", "Work" };
        private static readonly Regex purpose = new Regex(string.Join("|", purposes));

        /// <summary>The number of tours of each purpose that the pattern's name lists.</summary>
        public static int[] GetSubTourArray(this TourGenerationEnum pattern)
        {
            var counts = new int[purposes.Length];
            foreach (Match m in purpose.Matches(pattern.ToString().Replace("PersonalBusiness", "PB")))
            {
                counts[Array.IndexOf(purposes, m.Value)]++;
            }
            return counts;
        }
    }
}
