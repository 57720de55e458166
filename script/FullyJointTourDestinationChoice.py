# Fully joint tour destinations among the zones with retail and service employment, by the joint
# tour mode choice logsum (TourModeChoiceLogsum_FullyJoint.py) and distance; data/JointTours.dbf
# rewritten with DEST, data/OutputTourDestinationChoiceFullyJoint.Dbf (TOURID, HHID, TOURNUM, DEST,
# HHZON, TOURPURP, PARTY) and ...Stats.txt.
from datarefs import output
import FullyJointTour as fjt
import destination

config = destination.config("TourDestinationChoiceFullyJoint", "../data/JointTours.dbf", fjt.TOURCOLUMNS,
                            {"RETEMP": 0.0, "SVCEMP": -0.7, "HH": -2.0}, {"SIZE": 1.0, "LOGSUM": 0.6, "DISTANCE": -0.25}, [10.0, 14.0],
                            [output("Destinations", "../data/OutputTourDestinationChoiceFullyJoint.Dbf",
                                    ["TOURID", "HHID", "TOURNUM", "DEST", "HHZON", "TOURPURP", "PARTY"])], stats="FullyJoint")
