# Shared by the tour time of day scripts: the TourTimeOfDay configuration over a table of tours,
# which it rewrites with their slots, reading the travellers' days from slotsInput and writing them
# to slotsOutput. Constants by period: before 6:00, 6:00-9:00, 9:00-15:30, 15:30-19:00, after 19:00.
from datarefs import dbf, output

def config(tours, columns, when, slotsInput, slotsOutput, arrival, departure, duration, durationSquared,
           durationByColumn={}, references=[], **more):
    """tours: the file (rewritten in place); columns: its columns; when: the column of the tours to schedule."""
    result = {
        "type": "TourTimeOfDay",
        "when": when,
        "slotsInput": slotsInput,
        "slotsOutput": slotsOutput,
        "arrivalConstants": arrival,
        "departureConstants": departure,
        "coefficients": {"DURATION": duration, "DURATIONSQ": durationSquared},
        "durationByColumn": durationByColumn,
        "dataReferences": [dbf("Tours", tours, columns)] + references + [output("ToursOut", tours, columns)],
    }
    result.update(more)
    return result
