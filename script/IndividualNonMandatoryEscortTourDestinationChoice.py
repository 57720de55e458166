# Individual escort tour destinations, among the zones with schools and households, by the escort
# mode choice logsum (TourModeChoiceLogsum_IndividualNonMandatory_Escort.py) and distance.
import destination

config = destination.nonmandatory("TourDestinationChoiceINMEscort", True, "INMEscort", {"HH": 0.0, "ENRK12": -1.0},
                                  {"SIZE": 1.0, "LOGSUM": 0.4, "DISTANCE": -0.4})
