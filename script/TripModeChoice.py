# Trip mode choice: every trip of the home-based and work-based tours, between the tour's origin,
# its stops and its destination, a mode among those its tour's mode allows (1 drive alone, 2 shared
# ride, 3 walk to transit, 4 walk, 5 bike); data/Trips.dbf, one row a trip.
from datarefs import ref, dbf, output

TOURS = ["TOURID", "PERSONID", "HHID", "TOURPURP", "HHZON", "WORKZONE", "DEST", "MODE"]

def mode(value, constant, perMile):
    return {"value": value, "constant": constant, "coefficients": {"DISTANCE": perMile, "SAMEMODE": 2.0}}

config = {
    "type": "TripModeChoice",
    "tripModes": [mode(1, 0, -0.05), mode(2, -0.5, -0.05), mode(3, 0, -0.05), mode(4, 0.5, -1.2), mode(5, -0.5, -0.3)],
    "allowedModes": {1: [1, 2], 2: [2, 1, 4], 3: [3, 4], 4: [4], 5: [5, 4]},
    "dataReferences": [
        ref("dbffile", "Tours", filenames=["../data/HomeBasedTourModes.dbf", "../data/WorkBasedTourModes.dbf"], columns=TOURS),
        ref("computed", "Origin", expressions=[("ORIGIN", "WORKZONE if WORKZONE > 0 else HHZON")]),
        dbf("Stops", "../data/StopSchedule.dbf", ["TOURID", "HALF", "STOPNUM", "STOPZONE"], join=False),
        ref("matrixreader", "Distance", filename="../data/OffPeak_Hwy.DAT", columns=["DIST"]),
        output("Trips", "../data/Trips.dbf", ["TOURID", "PERSONID", "HHID", "TOURPURP", "MODE", "HALF", "TRIPNUM", "TRIPORIG",
                                             "TRIPDEST", "TRIPMODE"], expanded=True),
    ],
}
