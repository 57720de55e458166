# The sample vehicle availability result (DBFReadTestFile.dbf) joined into persons and households.
import postaa
from datarefs import dbf

config = postaa.config(dbf("Autos", "../data/DBFReadTestFile.dbf", ["householdId", "chosenValue"], key="householdId", on="HHID"),
                       "chosenValue", "../data/PostAAPersons.dbf", "../data/PostAAHouseholds.dbf")
