# Shared by the vehicle availability scripts: each household's autos (0-4) from its income,
# drivers, workers and whether its zone is urban (area type 1).
from datarefs import ref, dbf, output

def references(*outputs):
    """The households of the sample region with their zone, the computed columns and the outputs."""
    return [
        dbf("Households", "../data/households.dbf", ["HHID", "HHZON", "HHSIZE", "HHINC5S", "NKIDS", "HCHILD3", "NUMWORKERS"]),
        dbf("Zones", "../data/zones.dbf", ["ZONE", "AREATYPE"], key="ZONE", on="HHZON"),
        ref("computed", "HouseholdTerms", expressions=[
            ("DRIVERS", "HHSIZE - NKIDS + HCHILD3"),
            ("URBAN", "AREATYPE == 1"),
        ]),
    ] + list(outputs)

# Multinomial and nested logit: constant and coefficients of each number of autos; none is the base.
constants = [0, 1.0, -1.5, -5.0, -8.0]
income = [0, 0.5, 0.9, 1.1, 1.2]
drivers = [0, 0.8, 1.6, 2.0, 2.2]
urban = [0, -0.2, -0.5, -0.7, -0.9]

alternatives = [{"value": n, "constant": constants[n],
                 "coefficients": {"HHINC5S": income[n], "DRIVERS": drivers[n], "URBAN": urban[n]}}
                for n in range(5)]

# Nested logit: no auto alone, the numbers of autos in one nest.
nests = [
    {"id": 0, "nestCoefficient": 1, "nests": [1, 2]},
    {"id": 1, "nestCoefficient": 1, "alternatives": [0]},
    {"id": 2, "nestCoefficient": 0.8, "alternatives": [1, 2, 3, 4]},
]

# Ordered logit: one utility, the thresholds between 0|1, 1|2, 2|3 and 3|4 autos.
ordered = {"name": "AUTOS", "model": "ordered",
           "coefficients": {"HHINC5S": 0.55, "DRIVERS": 1.1, "NUMWORKERS": 0.3, "URBAN": -0.3},
           "thresholds": [-1.0, 3.4, 6.3, 10.5],
           "alternatives": [{"value": n} for n in range(5)]}

def config(choice, *outputs):
    return {"type": "ChoiceComponent", "key": "HHID", "choices": [choice], "dataReferences": references(*outputs)}
