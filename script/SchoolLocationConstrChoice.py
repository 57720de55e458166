# School location: a school zone for each school-age child (data/Children.dbf) among the zones
# with K-12 enrolment, nearer schools likelier, no zone past its enrolment;
# data/SchoolLocationAssignment.Dbf (PERSONID, SCHOOLZONE, HHID, HHZON).
from datarefs import ref, dbf, output

config = {
    "type": "SchoolLocationConstrChoice",
    "numberOfZones": 3000,
    "key": "PERSONID",
    "destinationColumn": "SCHOOLZONE",
    "sizeCoefficients": {"ENRK12": 0.0},
    "coefficients": {"SIZE": 1.0, "DISTANCE": -0.8},
    "dataReferences": [
        dbf("Children", "../data/Children.dbf", ["PERSONID", "HHID", "HHZON", "PTYPE"]),
        dbf("Zones", "../data/zones.dbf", ["ZONE", "ENRK12"], join=False),
        ref("matrixreader", "Distance", filename="../data/OffPeak_Hwy.DAT", columns=["DIST"]),
        output("Assignment", "../data/SchoolLocationAssignment.Dbf", ["PERSONID", "SCHOOLZONE", "HHID", "HHZON"]),
    ],
}
