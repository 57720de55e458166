# What the fully joint tours read: each household with its autos and its active members' pairwise
# free time overlaps (ADULTOVLP, CHILDOVLP, HHOVLP, MIXOVLP) and counts (ADULTS, CHILDREN), from the
# days after school escort (the default of HouseholdTimeWindowAssembly); data/JointTourHouseholds.dbf.
from datarefs import dbf, output
import postaa

COLUMNS = postaa.HOUSEHOLD + ["AUTOS", "ADULTOVLP", "CHILDOVLP", "HHOVLP", "MIXOVLP", "ADULTS", "CHILDREN"]

config = {
    "type": "HouseholdTimeWindowAssembly",
    "dataReferences": [
        dbf("Households", "../data/HouseholdsWithAutos.dbf", postaa.HOUSEHOLD + ["AUTOS"]),
        dbf("Persons", "../data/PersonPatterns.dbf", ["PERSONID", "HHID", "PTYPE", "DAP"], join=False),
        output("JointTourHouseholds", "../data/JointTourHouseholds.dbf", COLUMNS),
    ],
}
