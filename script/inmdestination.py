# Shared by the individual non-mandatory tour destination choices: the tours of data/INMTours.dbf
# that are escort tours (escort=True) or not get a destination; the file is rewritten with it, and
# the chosen tours go to their own file (TOURID, PERSONID, TOURNUM, DEST, HHID, HHZON, TOURPURP).
from datarefs import ref, dbf, output
import IndividualNonMandatory as inm
import skims

def config(type, escort, name, sizeCoefficients, coefficients):
    files = "../data/OutputTourDestinationChoice" + name
    return {
        "type": type,
        "numberOfZones": 3000,
        "when": "CHOSEN",
        "sizeCoefficients": sizeCoefficients,
        "coefficients": coefficients,
        "tourTimes": [10.0, 13.0],
        "statsFile": files + "Stats.txt",
        "dataReferences": [
            dbf("Tours", "../data/INMTours.dbf", inm.TOURCOLUMNS),
            ref("computed", "Chosen", expressions=[("CHOSEN", "TOURPURP %s Escort" % ("==" if escort else "!="))]),
            dbf("Zones", "../data/zones.dbf", ["ZONE"] + list(sizeCoefficients)),
            output("ChosenTours", files + ".Dbf", ["TOURID", "PERSONID", "TOURNUM", "DEST", "HHID", "HHZON", "TOURPURP"], where="CHOSEN"),
            output("AllTours", "../data/INMTours.dbf", inm.TOURCOLUMNS),
        ] + skims.highway("Distance", ["DIST"])[:1],
    }
