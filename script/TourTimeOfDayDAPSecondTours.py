# The times of day of the second mandatory tours, around the first: shorter, later;
# data/MandatoryToursTOD.dbf rewritten, the days to data/SlotsAfterMandatory.dbf.
import timeofday
import MandatoryTourTimeOfDayChoiceModelPreProcessor as pre

config = timeofday.config("../data/MandatoryToursTOD.dbf", pre.COLUMNS, "SECOND", "../data/SlotsAfterFirstTours.dbf",
                          "../data/SlotsAfterMandatory.dbf", [-1.0, -0.5, 0.5, 0.5, 0.0], [-3.0, -1.5, 0.0, 0.5, 0.0], 0.1, -0.02)
