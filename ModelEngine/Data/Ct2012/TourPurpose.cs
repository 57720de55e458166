namespace Data.Ct2012
{
    /// <summary>
    /// The purposes of tours and stops as the model's tables code them. Computed columns may name
    /// them in their expressions (TOURPURP == University).
    /// </summary>
    public enum TourPurpose
    {
        Work = 1,
        University = 2,
        School = 3,
        Escort = 4,
        Shopping = 5,
        Meal = 6,
        PersonalBusiness = 7,
        SocialRecreation = 8,
        WorkBased = 9
    }
}
