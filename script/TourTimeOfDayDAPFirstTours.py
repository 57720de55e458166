# The times of day of the first mandatory tours, on empty days: arrivals in the morning peak,
# about eight hours at work, shorter school days; data/MandatoryToursTOD.dbf rewritten,
# the days to data/SlotsAfterFirstTours.dbf.
import timeofday
import MandatoryTourTimeOfDayChoiceModelPreProcessor as pre

config = timeofday.config("../data/MandatoryToursTOD.dbf", pre.COLUMNS, "FIRST", None, "../data/SlotsAfterFirstTours.dbf",
                          [-1.5, 1.0, -0.5, -2.0, -3.0], [-4.0, -2.5, -0.5, 1.0, -0.5], 0.35, -0.012,
                          {"ISSCHOOL": -0.06, "ISUNI": -0.1})
