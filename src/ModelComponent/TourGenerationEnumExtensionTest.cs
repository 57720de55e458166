/*
 * Checks that the GetSubTourArray extension on TourGenerationEnum turns each listed enum value
 * into an int array of tour counts, one slot per purpose. The single test walks the values from no
 * tours, through one, two and three tours, to the values with a work tour. For each value it
 * asserts the array sum, then the slot of every purpose that appears in the value's name. Small
 * private helpers read one slot each through the index constants that TourGenerationEnumExtension
 * exposes, so the test passes only while those constants and the array layout agree. Each call
 * builds a fresh result, and that result is reassigned to the same local, so no state carries from
 * one check to the next.
 */
namespace Tests.ModelComponent
{
    using System.Linq;
    using global::ModelComponent;
    using global::ModelComponent.Extensions;
    using NUnit.Framework;

    /// <summary>
    /// The fixture has no fields, setup or teardown, so every check relies only on the static
    /// extension method and the index constants.
    /// </summary>
    [TestFixture]
    public class TourGenerationEnumExtensionTest
    {
        /// <summary>
        /// Every value follows the same pattern: total first, then each expected slot. The total
        /// must equal the sum of the named slots, so the unchecked slots must together sum to zero.
        /// A stray count in an unnamed purpose therefore changes the total and fails the first
        /// assert for that value. NUnit stops the test at the first failing assert, so a broken
        /// value hides every check after it, and the failure message points at the first wrong
        /// value in this list.
        /// </summary>
        [Test]
        public void ReturnsCorrectArraysForEnumValues()
        {
            // NoTours only checks the sum, so both an empty array and an all-zero array pass. No
            // slot is read here, which means the array length is not tested for this value.
            var result = TourGenerationEnum.NoTours.GetSubTourArray();
            Assert.AreEqual(0, GetTotalTours(result));

            // From here, each single-purpose value must give a total of 1, with that 1 in the
            // matching slot. For example, MealTour must give result[iMeal] == 1 and Sum() == 1.
            result = TourGenerationEnum.MealTour.GetSubTourArray();
            Assert.AreEqual(1, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));

            result = TourGenerationEnum.ShoppingTour.GetSubTourArray();
            Assert.AreEqual(1, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));

            result = TourGenerationEnum.PersonalBusinessTour.GetSubTourArray();
            Assert.AreEqual(1, GetTotalTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));

            // This MealTour call is fresh and only its total is checked; it must again sum to 1.
            result = TourGenerationEnum.MealTour.GetSubTourArray();
            Assert.AreEqual(1, GetTotalTours(result));

            result = TourGenerationEnum.SocRecTour.GetSubTourArray();
            Assert.AreEqual(1, GetTotalTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.EscortTour.GetSubTourArray();
            Assert.AreEqual(1, GetTotalTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            // For two-tour values, a name with the same purpose twice, such as MealMeal, expects 2
            // in one slot. A mixed name, such as MealShopping, expects 1 in each of two slots. The
            // names in this list put purposes in the order Meal, Shopping, PB, SocRec, Escort.
            result = TourGenerationEnum.MealMeal.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(2, GetMealTours(result));

            result = TourGenerationEnum.MealShopping.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));

            result = TourGenerationEnum.MealPB.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.MealSocRec.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.MealEscort.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.ShoppingShopping.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(2, GetShoppingTours(result));

            result = TourGenerationEnum.ShoppingPB.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.ShoppingSocRec.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.ShoppingEscort.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.PBPB.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(2, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.PBSocRec.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.PBEscort.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.SocRecSocRec.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(2, GetSocRecTours(result));

            result = TourGenerationEnum.SocRecEscort.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.EscortEscort.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(2, GetEscortTours(result));

            // Three-tour values follow the same rule: each slot holds the number of times its
            // purpose appears in the name. For example, MealMealShopping gives 2 in the iMeal
            // slot, 1 in the iShop slot, and a total of 3.
            result = TourGenerationEnum.MealMealMeal.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(3, GetMealTours(result));

            result = TourGenerationEnum.MealMealShopping.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetMealTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));

            result = TourGenerationEnum.MealMealPB.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetMealTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.MealMealSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetMealTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.MealMealEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetMealTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.MealShoppingShopping.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(2, GetShoppingTours(result));

            // With three different purposes, three slots must each hold 1. The total of 3 then
            // forces the iSRec, iEsc and iWork slots to sum to 0.
            result = TourGenerationEnum.MealShoppingPB.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.MealShoppingSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.MealShoppingEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.MealPBPB.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(2, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.MealPBSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.MealPBEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.MealSocRecSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(2, GetSocRecTours(result));

            result = TourGenerationEnum.MealSocRecEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.MealEscortEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetMealTours(result));
            Assert.AreEqual(2, GetEscortTours(result));

            result = TourGenerationEnum.ShoppingShoppingShopping.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(3, GetShoppingTours(result));

            result = TourGenerationEnum.ShoppingShoppingPB.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetShoppingTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.ShoppingShoppingSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetShoppingTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.ShoppingShoppingEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetShoppingTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.ShoppingPBPB.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(2, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.ShoppingPBSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.ShoppingPBEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.ShoppingSocRecSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(2, GetSocRecTours(result));

            result = TourGenerationEnum.ShoppingSocRecEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.ShoppingEscortEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));
            Assert.AreEqual(2, GetEscortTours(result));

            result = TourGenerationEnum.PBPBPB.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(3, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.PBPBSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));

            result = TourGenerationEnum.PBPBEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.PBSocRecSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(2, GetSocRecTours(result));

            result = TourGenerationEnum.PBSocRecEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.PBEscortEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));
            Assert.AreEqual(2, GetEscortTours(result));

            result = TourGenerationEnum.SocRecSocRecSocRec.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(3, GetSocRecTours(result));

            result = TourGenerationEnum.SocRecSocRecEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(2, GetSocRecTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            result = TourGenerationEnum.SocRecEscortEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(1, GetSocRecTours(result));
            Assert.AreEqual(2, GetEscortTours(result));

            result = TourGenerationEnum.EscortEscortEscort.GetSubTourArray();
            Assert.AreEqual(3, GetTotalTours(result));
            Assert.AreEqual(3, GetEscortTours(result));

            // The work values use the iWork slot. In this list, work is paired with Meal,
            // Shopping, PB, Escort and Work itself, with no SocRec pairing.
            result = TourGenerationEnum.WorkTour.GetSubTourArray();
            Assert.AreEqual(1, GetTotalTours(result));
            Assert.AreEqual(1, GetWorkTours(result));

            // WorkMeal must give 1 in the iWork slot and 1 in the iMeal slot, for a total of 2. A
            // value that dropped the Meal part would fail on the total of 1 before any slot is
            // read.
            result = TourGenerationEnum.WorkMeal.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetWorkTours(result));
            Assert.AreEqual(1, GetMealTours(result));

            result = TourGenerationEnum.WorkShopping.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetWorkTours(result));
            Assert.AreEqual(1, GetShoppingTours(result));

            result = TourGenerationEnum.WorkPB.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetWorkTours(result));
            Assert.AreEqual(1, GetPersonalBusinessTours(result));

            result = TourGenerationEnum.WorkEscort.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(1, GetWorkTours(result));
            Assert.AreEqual(1, GetEscortTours(result));

            // WorkWork is the only value here that needs 2 in the iWork slot, so it is the only
            // check that a repeated work purpose is counted rather than just flagged.
            result = TourGenerationEnum.WorkWork.GetSubTourArray();
            Assert.AreEqual(2, GetTotalTours(result));
            Assert.AreEqual(2, GetWorkTours(result));
        }

        /// <summary>
        /// Adds up every slot, so the result does not depend on which index each purpose uses.
        /// </summary>
        private int GetTotalTours(int[] result)
        {
            // LINQ Sum over int is checked, so it throws OverflowException rather than wrapping if
            // the counts are too large. It throws ArgumentNullException if the extension returns
            // null.
            return result.Sum();
        }

        /// <summary>
        /// Each slot getter reads a single index. If the returned array is shorter than the
        /// constant, the read throws IndexOutOfRangeException, so these helpers also check that the
        /// array is long enough for every purpose they read.
        /// </summary>
        private int GetMealTours(int[] result)
        {
            // Indexing through the extension's own constant means a reordered layout still passes,
            // as long as the constants and the array move together.
            return result[TourGenerationEnumExtension.iMeal];
        }

        /// <summary>
        /// Reads the iShop slot, which the test fills from "Shopping" in the names. For example,
        /// ShoppingShoppingShopping must give 3 here, and MealShoppingShopping must give 2.
        /// </summary>
        private int GetShoppingTours(int[] result)
        {
            return result[TourGenerationEnumExtension.iShop];
        }

        /// <summary>
        /// Reads the iPB slot, counted from "PB" in the names. For example, PBPBPB must give 3, and
        /// MealPBPB must give 2.
        /// </summary>
        private int GetPersonalBusinessTours(int[] result)
        {
            return result[TourGenerationEnumExtension.iPB];
        }

        /// <summary>
        /// Reads the iSRec slot, counted from "SocRec" in the names. For example,
        /// SocRecSocRecSocRec must give 3, and PBSocRecSocRec must give 2.
        /// </summary>
        private int GetSocRecTours(int[] result)
        {
            return result[TourGenerationEnumExtension.iSRec];
        }

        /// <summary>
        /// Reads the iEsc slot, counted from "Escort" in the names. For example, EscortEscortEscort
        /// must give 3, and MealEscortEscort must give 2.
        /// </summary>
        private int GetEscortTours(int[] result)
        {
            return result[TourGenerationEnumExtension.iEsc];
        }

        /// <summary>
        /// Reads the iWork slot, which is read only for the values whose name starts with Work.
        /// </summary>
        private int GetWorkTours(int[] result)
        {
            // For the other values, a nonzero count in this slot is caught through the total
            // instead of through this getter.
            return result[TourGenerationEnumExtension.iWork];
        }
    }
}
