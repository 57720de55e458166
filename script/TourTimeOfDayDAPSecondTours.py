# The times of day of the second mandatory tours, around the first: shorter, later, arriving no
# earlier than the slot at which the person's first tour (FIRSTID) departs; in the expressions,
# DEPART is the first tour's, the later reference's column of that name;
# data/MandatoryToursTOD.dbf rewritten, the days to data/SlotsAfterMandatory.dbf.
import timeofday
import MandatoryTourTimeOfDayChoiceModelPreProcessor as pre
from datarefs import ref, dbf

config = timeofday.config("../data/MandatoryToursTOD.dbf", pre.COLUMNS, "SECOND", "../data/SlotsAfterFirstTours.dbf",
                          "../data/SlotsAfterMandatory.dbf", [-1.0, -0.5, 0.5, 0.5, 0.0], [-3.0, -1.5, 0.0, 0.5, 0.0], 0.1, -0.02,
                          references=[dbf("FirstTours", "../data/MandatoryToursTOD.dbf", ["TOURID", "DEPART"], key="TOURID", on="FIRSTID"),
                                      ref("computed", "Window", expressions=[("AFTERFIRST", "DEPART"), ("LASTSLOT", "47")])],
                          windowColumns=["AFTERFIRST", "LASTSLOT"])
