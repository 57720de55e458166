# The sample vehicle availability result joined into the persons, through the component factory.
import postaa
from datarefs import dbf

config = postaa.config(dbf("Autos", "../data/DBFReadTestFile.dbf", ["householdId", "chosenValue"], key="householdId", on="HHID"),
                       "chosenValue", "../data/DataAssemblyComponentFactoryTest.dbf", None)
