# Vehicle availability: the autos of each household by nested logit; data/HouseholdAutos.dbf.
import vehicleavailability as va
from datarefs import output

config = va.config({"name": "AUTOS", "model": "nested", "alternatives": va.alternatives, "nests": va.nests},
                   output("Autos", "../data/HouseholdAutos.dbf", ["HHID", "HHZON", "AUTOS"]))
