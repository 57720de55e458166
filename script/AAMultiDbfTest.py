import vehicleavailability as va
from datarefs import output

config = va.config({"name": "AUTOS", "alternatives": va.alternatives},
                   output("Autos", "../data/AAMultiDbfTest.dbf", ["HHID", "AUTOS"]))
