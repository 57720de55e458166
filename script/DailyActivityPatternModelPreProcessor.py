# What the daily activity patterns read: each person with the household's autos, the usual
# workplace and school zones and the passes; data/DAPPersons.dbf.
from datarefs import dbf, output
import PassModels as passes

COLUMNS = passes.COLUMNS[:-1] + ["TRNPASS", "PARKPASS"]

config = {
    "type": "DataAssemblyComponent",
    "key": "PERSONID",
    "dataReferences": passes.prepass.PERSONS + [
        dbf("Passes", "../data/PersonPasses.dbf", ["PERSONID", "TRNPASS", "PARKPASS"]),
        output("DAPPersons", "../data/DAPPersons.dbf", COLUMNS),
    ],
}
