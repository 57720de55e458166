# Stop destinations: each stop's zone (STOPZONE) among the zones with activity, by the size term
# and the detour from the way between the tour's ORIGIN and DEST; data/StopLocations.dbf: the stops
# of the home-based and work-based tours with STOPZONE.
from datarefs import ref, dbf, output
import skims

COLUMNS = ["TOURID", "PERSONID", "HHID", "TOURPURP", "HALF", "STOPNUM", "STOPPURP", "ORIGIN", "DEST", "ARRIVE", "DEPART", "AUTOS", "HHINC5S"]

config = {
    "type": "TourDestinationChoice",
    "numberOfZones": 3000,
    "originColumn": "ORIGIN",
    "detourColumn": "DEST",
    "destinationColumn": "STOPZONE",
    "sizeCoefficients": {"RETEMP": 0.0, "SVCEMP": -0.3, "HH": -2.5, "ENRK12": -2.0},
    "coefficients": {"SIZE": 1.0, "DETOUR": -0.7},
    "dataReferences": [
        ref("dbffile", "Stops", filenames=["../data/Stops.dbf", "../data/WorkBasedStops.dbf"], columns=COLUMNS),
        dbf("Zones", "../data/zones.dbf", ["ZONE", "RETEMP", "SVCEMP", "HH", "ENRK12"], join=False),
        output("StopLocations", "../data/StopLocations.dbf", COLUMNS + ["STOPZONE"]),
    ] + skims.highway("Distance", ["DIST"])[:1],
}
