# The times of day of the fully joint tours, in slots that every participant has free: mostly
# midday and evening, a few hours; data/JointTours.dbf rewritten, the days to data/SlotsAfterJoint.dbf.
import timeofday
import FullyJointTour as fjt

config = timeofday.config("../data/JointTours.dbf", fjt.TOURCOLUMNS, None, "../data/SlotsAfterEscort.dbf", "../data/SlotsAfterJoint.dbf",
                          [-3.0, -1.5, 0.5, 0.3, 0.2], [-4.0, -2.5, 0.3, 0.5, 0.3], 0.1, -0.03,
                          personColumns=fjt.PARTY[1:])
