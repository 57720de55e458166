# What the mandatory tour times of day read: the mandatory tours with their destinations, which
# are first and second tours (FIRSTID: the person's first tour) and of what purpose, and no times
# yet (ARRIVE, DEPART -1); data/MandatoryToursTOD.dbf.
from datarefs import ref, dbf, output
import DailyActivityPatternModel as dap

TERMS = ["FIRST", "SECOND", "FIRSTID", "ISWORK", "ISSCHOOL", "ISUNI", "ARRIVE", "DEPART", "START", "END"]
COLUMNS = dap.TOURCOLUMNS + TERMS

config = {
    "type": "DataAssemblyComponent",
    "dataReferences": [
        dbf("Tours", "../data/MandatoryTours.dbf", dap.TOURCOLUMNS),
        ref("computed", "Terms", expressions=[
            ("FIRST", "TOURNUM == 1"), ("SECOND", "TOURNUM == 2"), ("FIRSTID", "TOURID - TOURNUM + 1"),
            ("ISWORK", "TOURPURP == Work"), ("ISSCHOOL", "TOURPURP == School"), ("ISUNI", "TOURPURP == University"),
            ("ARRIVE", "-1"), ("DEPART", "-1"), ("START", "0"), ("END", "0")]),
        output("ToursTOD", "../data/MandatoryToursTOD.dbf", COLUMNS),
    ],
}
