# Work-based sub-tour destinations among the zones with employment, near the workplace, by the
# work-based mode choice logsum (TourModeChoiceLogsum_WorkBased.py) and distance from work;
# data/WorkBasedTours.dbf rewritten with DEST, data/OutputTourDestinationChoiceWorkBased.Dbf
# (TOURID, PERSONID, TOURNUM, DEST, HHID, WORKZONE, TOURPURP) and ...Stats.txt.
from datarefs import output
import WorkBasedSubTour as wbs
import destination

config = destination.config("TourDestinationChoiceWorkBased", "../data/WorkBasedTours.dbf", wbs.TOURCOLUMNS,
                            {"RETEMP": 0.0, "SVCEMP": -0.3, "TOTEMP": -1.5}, {"SIZE": 1.0, "LOGSUM": 0.5, "DISTANCE": -0.5}, [12.0, 13.0],
                            [output("Destinations", "../data/OutputTourDestinationChoiceWorkBased.Dbf",
                                    ["TOURID", "PERSONID", "TOURNUM", "DEST", "HHID", "WORKZONE", "TOURPURP"])], stats="WorkBased")
