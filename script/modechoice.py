# Shared by the tour mode choice scripts: the modes (1 drive alone, 2 shared ride, 3 walk to
# transit, 4 walk, 5 bike), their nests (autos, non-motorized) and coefficients; a script gives
# its class and what differs for its tours (extra constants or coefficients by mode).
import skims
from datarefs import dbf

DA, SR, TRANSIT, WALK, BIKE = 1, 2, 3, 4, 5

COEFFICIENTS = {
    DA: {"AUTOTIME": -0.025, "AUTOCOST": -0.3, "NODA": -999, "HHINC5S": 0.1},
    SR: {"AUTOTIME": -0.025, "AUTOCOST": -0.3, "HHSIZE": 0.2},
    TRANSIT: {"TRNIVT": -0.025, "TRNOVT": -0.05, "TRNFARE": -0.3, "NOTRANSIT": -999, "TRNPASS": 1.0, "AUTOS": -0.5, "STOPS": -0.3},
    WALK: {"WALKTIME": -0.06, "NOWALK": -999, "STOPS": -0.3},
    BIKE: {"BIKETIME": -0.06, "NOBIKE": -999, "MALE": 0.5, "STOPS": -0.5},
}
CONSTANTS = {DA: 0, SR: -1.5, TRANSIT: -1.0, WALK: 0.5, BIKE: -2.0}

NESTS = [
    {"id": 0, "nestCoefficient": 1, "alternatives": [TRANSIT], "nests": [1, 2]},
    {"id": 1, "nestCoefficient": 0.7, "alternatives": [DA, SR]},
    {"id": 2, "nestCoefficient": 0.7, "alternatives": [WALK, BIKE]},
]

def modes(constants={}, coefficients={}):
    return [{"value": m, "constant": CONSTANTS[m] + constants.get(m, 0),
             "coefficients": dict(COEFFICIENTS[m], **coefficients.get(m, {}))} for m in sorted(CONSTANTS)]

def config(type, constants={}, coefficients={}, references=[], **more):
    """The configuration of a TourModeChoiceLogit class over the skims and the zones' parking costs;
    references (the tours that it chooses modes for, first, and its outputs) only when it runs."""
    result = {
        "type": type,
        "numberOfZones": 3000,
        "modes": modes(constants, coefficients),
        "nests": NESTS,
        "dataReferences": references + skims.highway() + skims.transit() + [dbf("Zones", "../data/zones.dbf", ["ZONE", "PARKCOST"], join=False)],
    }
    result.update(more)
    return result
