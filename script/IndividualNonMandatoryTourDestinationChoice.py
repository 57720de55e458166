# Individual non-mandatory tour destinations other than escort, among the zones with retail and
# service employment, by the non-mandatory mode choice logsum
# (TourModeChoiceLogsum_IndividualNonMandatory.py) and distance.
import destination

config = destination.nonmandatory("TourDestinationChoiceIndNonMnd", False, "INM", {"RETEMP": 0.0, "SVCEMP": -0.5, "HH": -2.0},
                                  {"SIZE": 1.0, "LOGSUM": 0.6, "DISTANCE": -0.3})
