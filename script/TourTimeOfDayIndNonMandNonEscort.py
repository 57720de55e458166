# The times of day of the individual non-mandatory tours other than escort, in the slots left
# after the mandatory, escort and joint tours; data/INMTours.dbf rewritten, the days to
# data/SlotsAfterINM.dbf.
import timeofday
import IndividualNonMandatory as inm
from datarefs import ref

config = timeofday.config("../data/INMTours.dbf", inm.TOURCOLUMNS, "CHOSEN", "../data/SlotsAfterJoint.dbf", "../data/SlotsAfterINM.dbf",
                          [-3.0, -1.0, 0.5, 0.2, 0.0], [-4.0, -2.0, 0.5, 0.5, 0.2], -0.05, -0.01,
                          references=[ref("computed", "Chosen", expressions=[("CHOSEN", "TOURPURP != Escort")])])
