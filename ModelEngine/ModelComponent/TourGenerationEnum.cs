namespace ModelComponent
{
    /// <summary>
    /// A person's daily pattern of non-mandatory tours (or of work-based sub-tours): up to three
    /// tours of meal, shopping, personal business (PB), social/recreation (SocRec) and escort, named
    /// in that order, and the work patterns. The name alone gives the counts (GetSubTourArray).
    /// </summary>
    public enum TourGenerationEnum
    {
        NoTours,
        MealTour, ShoppingTour, PersonalBusinessTour, SocRecTour, EscortTour,
        MealMeal, MealShopping, MealPB, MealSocRec, MealEscort,
        ShoppingShopping, ShoppingPB, ShoppingSocRec, ShoppingEscort,
        PBPB, PBSocRec, PBEscort, SocRecSocRec, SocRecEscort, EscortEscort,
        MealMealMeal, MealMealShopping, MealMealPB, MealMealSocRec, MealMealEscort,
        MealShoppingShopping, MealShoppingPB, MealShoppingSocRec, MealShoppingEscort,
        MealPBPB, MealPBSocRec, MealPBEscort, MealSocRecSocRec, MealSocRecEscort, MealEscortEscort,
        ShoppingShoppingShopping, ShoppingShoppingPB, ShoppingShoppingSocRec, ShoppingShoppingEscort,
        ShoppingPBPB, ShoppingPBSocRec, ShoppingPBEscort, ShoppingSocRecSocRec, ShoppingSocRecEscort,
        ShoppingEscortEscort,
        PBPBPB, PBPBSocRec, PBPBEscort, PBSocRecSocRec, PBSocRecEscort, PBEscortEscort,
        SocRecSocRecSocRec, SocRecSocRecEscort, SocRecEscortEscort, EscortEscortEscort,
        WorkTour, WorkMeal, WorkShopping, WorkPB, WorkSocRec, WorkEscort, WorkWork
    }
}
