# Fully joint tour destinations among the zones with retail and service employment, by the joint
# tour mode choice logsum (TourModeChoiceLogsum_FullyJoint.py) and distance; data/JointTours.dbf
# rewritten with DEST, data/OutputTourDestinationChoiceFullyJoint.Dbf (TOURID, HHID, TOURNUM, DEST,
# HHZON, TOURPURP, PARTY) and ...Stats.txt.
from datarefs import dbf, output
import FullyJointTour as fjt
import skims

config = {
    "type": "TourDestinationChoiceFullyJoint",
    "numberOfZones": 3000,
    "sizeCoefficients": {"RETEMP": 0.0, "SVCEMP": -0.7, "HH": -2.0},
    "coefficients": {"SIZE": 1.0, "LOGSUM": 0.6, "DISTANCE": -0.25},
    "tourTimes": [10.0, 14.0],
    "statsFile": "../data/OutputTourDestinationChoiceFullyJointStats.txt",
    "dataReferences": [
        dbf("Tours", "../data/JointTours.dbf", fjt.TOURCOLUMNS),
        dbf("Zones", "../data/zones.dbf", ["ZONE", "RETEMP", "SVCEMP", "HH"]),
        output("Destinations", "../data/OutputTourDestinationChoiceFullyJoint.Dbf", ["TOURID", "HHID", "TOURNUM", "DEST", "HHZON", "TOURPURP", "PARTY"]),
        output("JointTours", "../data/JointTours.dbf", fjt.TOURCOLUMNS),
    ] + skims.highway("Distance", ["DIST"])[:1],
}
