namespace Data.Ct2012
{
    /// <summary>
    /// The region's person types, as the population data codes them. Computed columns may name
    /// them in their expressions (PTYPE == FullTimeWorker).
    /// </summary>
    public enum PersonType
    {
        FullTimeWorker = 1,
        PartTimeWorker = 2,
        UniversityStudent = 3,
        NonWorkingAdult = 4,
        Retired = 5,
        DrivingAgeChild = 6,
        PreDrivingAgeChild = 7,
        PreschoolChild = 8
    }
}
