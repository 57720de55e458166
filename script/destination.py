# Shared by the destination choice scripts: a TourDestinationChoice class over a table of tours,
# which it rewrites with DEST; the zones' size columns, the off-peak highway distance; the tours
# for which it chooses (CHOSEN, when expressions for it are given) and the extra outputs.
from datarefs import ref, dbf, output
import skims

def config(type, tours, columns, sizeCoefficients, coefficients, tourTimes, outputs, chosen=None, stats=None):
    """chosen: computed (name, expression) pairs, among them CHOSEN; stats: the name in the stats file's name."""
    result = {
        "type": type,
        "numberOfZones": 3000,
        "sizeCoefficients": sizeCoefficients,
        "coefficients": coefficients,
        "tourTimes": tourTimes,
        "dataReferences": [dbf("Tours", tours, columns)] + ([ref("computed", "Chosen", expressions=chosen)] if chosen else [])
            + [dbf("Zones", "../data/zones.dbf", ["ZONE"] + list(sizeCoefficients), join=False)] + outputs
            + [output("AllTours", tours, columns)] + skims.highway("Distance", ["DIST"])[:1],
    }
    if chosen:
        result["when"] = "CHOSEN"
    if stats:
        result["statsFile"] = "../data/OutputTourDestinationChoice%sStats.txt" % stats
    return result

def mandatory(type, purpose, name, sizeCoefficients, coefficients):
    """The mandatory tours of a purpose (its name in expressions), their first and second tours to
    their own files (TOURID, PERSONID, TOURNUM, DEST, HHID, HHZON, TOURPURP)."""
    import DailyActivityPatternModel as dap
    files = "../data/OutputTourDestinationChoice" + name
    columns = ["TOURID", "PERSONID", "TOURNUM", "DEST", "HHID", "HHZON", "TOURPURP"]
    return config(type, "../data/MandatoryTours.dbf", dap.TOURCOLUMNS, sizeCoefficients, coefficients, [8.0, 17.0],
                  [output("FirstTours", files + "FirstToursTest.Dbf", columns, where="FIRST"),
                   output("SecondTours", files + "SecondToursTest.Dbf", columns, where="SECOND")],
                  [("CHOSEN", "TOURPURP == " + purpose), ("FIRST", "CHOSEN and TOURNUM == 1"), ("SECOND", "CHOSEN and TOURNUM == 2")], name)

def nonmandatory(type, escort, name, sizeCoefficients, coefficients):
    """The individual escort tours (escort) or the others, to their own file (TOURID, PERSONID,
    TOURNUM, DEST, HHID, HHZON, TOURPURP)."""
    import IndividualNonMandatory as inm
    return config(type, "../data/INMTours.dbf", inm.TOURCOLUMNS, sizeCoefficients, coefficients, [10.0, 13.0],
                  [output("ChosenTours", "../data/OutputTourDestinationChoice%s.Dbf" % name,
                          ["TOURID", "PERSONID", "TOURNUM", "DEST", "HHID", "HHZON", "TOURPURP"], where="CHOSEN")],
                  [("CHOSEN", "TOURPURP %s Escort" % ("==" if escort else "!="))], name)
