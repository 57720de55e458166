# University tour destinations among the zones with university enrolment, by the school tour
# mode choice logsum (TourModeChoiceLogsum_SchoolLocation.py) and distance.
import destination

config = destination.mandatory("TourDestinationChoiceUniversity", "University", "University", {"ENRUNI": 0.0},
                                {"SIZE": 1.0, "LOGSUM": 0.5, "DISTANCE": -0.05})
