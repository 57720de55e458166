# Stop times of day: each stop's slot (STOPSLOT) in its half of the tour (ARRIVE to midway on the
# way out, midway to DEPART on the way back), in the order of the stops; data/StopSchedule.dbf.
from datarefs import ref, dbf, output
import StopDestination as sd

config = {
    "type": "StopTimeOfDay",
    "periodConstants": [-1.0, 0.0, 0.3, 0.2, -0.3],
    "coefficients": {"POSITION": 0.5},
    "dataReferences": [
        dbf("Stops", "../data/StopLocations.dbf", sd.COLUMNS + ["STOPZONE"]),
        ref("computed", "Window", expressions=[
            ("FIRSTSLOT", "ARRIVE if HALF == 1 else (ARRIVE + DEPART) // 2"),
            ("LASTSLOT", "(ARRIVE + DEPART) // 2 if HALF == 1 else DEPART")]),
        output("StopSchedule", "../data/StopSchedule.dbf", sd.COLUMNS + ["STOPZONE", "STOPSLOT"]),
    ],
}
