# What the individual non-mandatory tour generation reads: each person with the daily pattern,
# the free slots left after mandatory, escort and joint tours (FREESLOTS, from the day's bit maps)
# and whether the household makes a joint tour (HHJOINT); data/INMPersons.dbf.
from datarefs import ref, dbf, output
import DailyActivityPatternModelPreProcessor as pre

PATTERN = pre.COLUMNS + ["DAP", "MANDTOURS"]
COLUMNS = PATTERN + ["FREESLOTS", "HHJOINT"]

config = {
    "type": "DataAssemblyComponent",
    "key": "PERSONID",
    "dataReferences": [
        dbf("Persons", "../data/PersonPatterns.dbf", PATTERN),
        dbf("Days", "../data/SlotsAfterJoint.dbf", ["PERSONID", "USED", "ARRIVE", "DEPART"], optional=True),
        dbf("Joint", "../data/JointTourChoices.dbf", ["HHID", "JOINT"], key="HHID"),
        ref("computed", "Terms", expressions=[
            ("FREESLOTS", "48 - bin(int(USED) | (int(ARRIVE) & int(DEPART))).count('1')"), ("HHJOINT", "JOINT != 0")]),
        output("INMPersons", "../data/INMPersons.dbf", COLUMNS),
    ],
}
