# Usual workplace location: a work zone for each worker with a usual workplace, by employment
# (the size term), the work tour mode choice logsum and distance;
# data/OutputPersonsWorkplaceLocationTest.Dbf (PERSONID, WORKZONE, HHID, HHZON).
from datarefs import ref, dbf, output
import skims

config = {
    "type": "UsualWorkplaceLocation",
    "numberOfZones": 3000,
    "key": "PERSONID",
    "where": "USUALWP",
    "destinationColumn": "WORKZONE",
    "sizeCoefficients": {"TOTEMP": 0.0},
    "coefficients": {"SIZE": 1.0, "LOGSUM": 0.5, "DISTANCE": -0.12},
    "tourTimes": [8.0, 17.0],
    "dataReferences": [
        dbf("Workers", "../data/Workers.dbf", ["PERSONID", "HHID", "HHZON", "AGE", "MALE", "WORKER", "STUDENT", "HHSIZE",
                                                 "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS", "USUALWP"]),
        ref("computed", "Tour", expressions=[("TOURPURP", "Work")]),
        dbf("Zones", "../data/zones.dbf", ["ZONE", "TOTEMP"], join=False),
        output("Workplaces", "../data/OutputPersonsWorkplaceLocationTest.Dbf", ["PERSONID", "WORKZONE", "HHID", "HHZON"]),
    ] + skims.highway("Distance", ["DIST"])[:1],
}
