# Pass ownership: a transit pass (TRNPASS) for each person and a parking pass (PARKPASS) for each
# person with a usual workplace, by binary logit, over the persons that the pre-pass assembly joins;
# data/PersonPasses.dbf.
from datarefs import output
import TemporaryPrePassDataAssembly as prepass

COLUMNS = prepass.COLUMNS + ["WORKZONE", "SCHOOLZONE", "WORKPARK"]

config = {
    "type": "ChoiceComponent",
    "key": "PERSONID",
    "choices": [
        {"name": "TRNPASS", "alternatives": [
            {"value": 0},
            {"value": 1, "constant": -2.0, "coefficients": {"AUTOS": -0.6, "STUDENT": 0.8, "WORKER": 0.4, "HHINCDUMMY": 0.5}}]},
        {"name": "PARKPASS", "when": "WORKZONE", "alternatives": [
            {"value": 0},
            {"value": 1, "constant": -2.5, "coefficients": {"WORKPARK": 0.005, "AUTOS": 0.4, "TRNPASS": -1.0}}]},
    ],
    "dataReferences": prepass.PERSONS + [
        output("Passes", "../data/PersonPasses.dbf", ["PERSONID", "HHID", "TRNPASS", "PARKPASS"]),
    ],
}
