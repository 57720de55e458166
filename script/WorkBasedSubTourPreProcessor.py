# What the work-based sub-tours read: the work tours with their destination (WORKZONE, where the
# sub-tours start), times (PARENTARR, PARENTDEP) and mode (PARENTMODE); data/WorkToursForSubTours.dbf.
from datarefs import ref, dbf, output
import hometours

PARENT = ["PARENTID", "WORKZONE", "PARENTARR", "PARENTDEP", "PARENTMODE"]
COLUMNS = hometours.COLUMNS + PARENT

config = {
    "type": "DataAssemblyComponent",
    "where": "SCHEDULED",
    "dataReferences": [
        dbf("Tours", "../data/HomeBasedTourModes.dbf", hometours.COLUMNS + ["MODE"]),
        ref("computed", "Parent", expressions=[
            ("SCHEDULED", "TOURPURP == Work and ARRIVE >= 0 and DEST > 0"), ("PARENTID", "TOURID"), ("WORKZONE", "DEST"),
            ("PARENTARR", "ARRIVE"), ("PARENTDEP", "DEPART"), ("PARENTMODE", "MODE")]),
        output("WorkTours", "../data/WorkToursForSubTours.dbf", COLUMNS),
    ],
}
