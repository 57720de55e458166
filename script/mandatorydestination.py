# Shared by the mandatory tour destination choices: the tours of one purpose in
# data/MandatoryTours.dbf get a destination; the file is rewritten with it, and the first and second
# tours of the purpose go to their own files (TOURID, PERSONID, TOURNUM, DEST, HHID, HHZON, TOURPURP).
from datarefs import ref, dbf, output
import DailyActivityPatternModel as dap
import skims

OUTPUT = ["TOURID", "PERSONID", "TOURNUM", "DEST", "HHID", "HHZON", "TOURPURP"]

def config(type, purpose, name, sizeCoefficients, coefficients):
    """purpose: its name in expressions (Work); name: in the output files' names."""
    files = "../data/OutputTourDestinationChoice" + name
    return {
        "type": type,
        "numberOfZones": 3000,
        "when": "CHOSEN",
        "sizeCoefficients": sizeCoefficients,
        "coefficients": coefficients,
        "tourTimes": [8.0, 17.0],
        "statsFile": files + "Stats.txt",
        "dataReferences": [
            dbf("Tours", "../data/MandatoryTours.dbf", dap.TOURCOLUMNS),
            ref("computed", "Chosen", expressions=[("CHOSEN", "TOURPURP == " + purpose),
                                                   ("FIRST", "CHOSEN and TOURNUM == 1"), ("SECOND", "CHOSEN and TOURNUM == 2")]),
            dbf("Zones", "../data/zones.dbf", ["ZONE"] + list(sizeCoefficients)),
            output("FirstTours", files + "FirstToursTest.Dbf", OUTPUT, where="FIRST"),
            output("SecondTours", files + "SecondToursTest.Dbf", OUTPUT, where="SECOND"),
            output("AllTours", "../data/MandatoryTours.dbf", dap.TOURCOLUMNS),
        ] + skims.highway("Distance", ["DIST"])[:1],
    }
