# The autos that VehicleAvailabilityModel.py chose, joined into the persons, households
# and school-age children.
import postaa
from datarefs import dbf

config = postaa.config(dbf("Autos", "../data/HouseholdAutos.dbf", ["HHID", "AUTOS"]), "AUTOS",
                       "../data/PersonsWithAutos.dbf", "../data/HouseholdsWithAutos.dbf",
                       "../data/Children.dbf")
