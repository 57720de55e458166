# Work-based sub-tour destinations among the zones with employment, near the workplace, by the
# work-based mode choice logsum (TourModeChoiceLogsum_WorkBased.py) and distance from work;
# data/WorkBasedTours.dbf rewritten with DEST, data/OutputTourDestinationChoiceWorkBased.Dbf
# (TOURID, PERSONID, TOURNUM, DEST, HHID, WORKZONE, TOURPURP) and ...Stats.txt.
from datarefs import dbf, output
import WorkBasedSubTour as wbs
import skims

config = {
    "type": "TourDestinationChoiceWorkBased",
    "numberOfZones": 3000,
    "sizeCoefficients": {"RETEMP": 0.0, "SVCEMP": -0.3, "TOTEMP": -1.5},
    "coefficients": {"SIZE": 1.0, "LOGSUM": 0.5, "DISTANCE": -0.5},
    "tourTimes": [12.0, 13.0],
    "statsFile": "../data/OutputTourDestinationChoiceWorkBasedStats.txt",
    "dataReferences": [
        dbf("Tours", "../data/WorkBasedTours.dbf", wbs.TOURCOLUMNS),
        dbf("Zones", "../data/zones.dbf", ["ZONE", "RETEMP", "SVCEMP", "TOTEMP"]),
        output("Destinations", "../data/OutputTourDestinationChoiceWorkBased.Dbf", ["TOURID", "PERSONID", "TOURNUM", "DEST", "HHID", "WORKZONE", "TOURPURP"]),
        output("SubTours", "../data/WorkBasedTours.dbf", wbs.TOURCOLUMNS),
    ] + skims.highway("Distance", ["DIST"])[:1],
}
