# The times of day of the work-based sub-tours, inside their work tour's window (PARENTARR to
# PARENTDEP), one after the other; data/WorkBasedTours.dbf rewritten.
import timeofday
import WorkBasedSubTour as wbs

config = timeofday.config("../data/WorkBasedTours.dbf", wbs.TOURCOLUMNS, None, None, None,
                          [0, 0, 0.5, 0, 0], [0, 0, 0.5, 0, 0], -0.6, -0.05,
                          personColumns=["PARENTID"], windowColumns=["PARENTARR", "PARENTDEP"])
