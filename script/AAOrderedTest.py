import vehicleavailability as va
from datarefs import output

config = va.config(va.ordered, output("Autos", "OutputNCars.Dbf", ["HHID", "AUTOS"]))
