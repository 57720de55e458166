# Shared by the stop generation scripts: up to maxStops escort, shopping, meal, personal business
# and social/recreation stops on each half tour; the tours' stop counts (OSTOPS1-9, RSTOPS1-9 by
# purpose) to one file, the stops (HALF, STOPNUM, STOPPURP, the tour's ORIGIN and DEST) to another.
from datarefs import ref, output

ESCORT, SHOPPING, MEAL, PERSONALBUSINESS, SOCIALRECREATION = 4, 5, 6, 7, 8
COUNTS = ["OSTOPS%d" % p for p in range(1, 10)] + ["RSTOPS%d" % p for p in range(1, 10)]

def config(tours, key, columns, maxStops, purposes, constants, tourFile, stopFile, origin="HHZON"):
    """origin: the expression of the zone that the tour starts from (ORIGIN)."""
    return {
        "type": "StopGeneration",
        "maxStops": maxStops,
        "purposes": purposes,
        "purposeConstants": constants,
        "stopPenalty": 0.8,
        "purposeCoefficients": {
            ESCORT: {"HASKIDS": 0.8, "INBOUND": 0.2},
            SHOPPING: {"LONG": 0.3, "INBOUND": 0.5, "AUTOS": 0.1},
            MEAL: {"LONG": 0.4},
            PERSONALBUSINESS: {"LONG": 0.3, "INBOUND": 0.3},
            SOCIALRECREATION: {"INBOUND": 0.4},
        },
        "dataReferences": [
            tours,
            ref("computed", "Terms", expressions=[("LONG", "DEPART - ARRIVE >= 8"), ("HASKIDS", "HHSIZE > NUMWORKERS + 1"), ("ORIGIN", origin)]),
            output("TourStops", tourFile, [key, "PERSONID", "HHID"] + COUNTS),
            output("Stops", stopFile, [key, "PERSONID", "HHID", "TOURPURP", "HALF", "STOPNUM", "STOPPURP", "ORIGIN", "DEST",
                                       "ARRIVE", "DEPART", "AUTOS", "HHINC5S"], expanded=True),
        ],
    }
