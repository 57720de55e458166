# The times of day of the individual escort tours, short, in the slots left after the other
# non-mandatory tours; data/INMTours.dbf rewritten, the days to data/SlotsAfterINMEscort.dbf.
import timeofday
import IndividualNonMandatory as inm
from datarefs import ref

config = timeofday.config("../data/INMTours.dbf", inm.TOURCOLUMNS, "CHOSEN", "../data/SlotsAfterINM.dbf", "../data/SlotsAfterINMEscort.dbf",
                          [-3.0, 0.5, 0.0, 0.5, -0.5], [-4.0, 0.3, 0.0, 0.5, -0.5], -0.5, -0.05,
                          references=[ref("computed", "Chosen", expressions=[("CHOSEN", "TOURPURP == Escort")])])
