# Work tour destinations among the zones with employment, most at the usual workplace (ANCHOR),
# by the work tour mode choice logsum (TourModeChoiceLogsum_Work.py) and distance.
import destination

config = destination.mandatory("TourDestinationChoiceWork", "Work", "Work", {"TOTEMP": 0.0},
                                {"SIZE": 1.0, "LOGSUM": 0.5, "DISTANCE": -0.12, "ANCHOR": 6.0})
