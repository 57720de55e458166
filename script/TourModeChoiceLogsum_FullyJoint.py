# Fully joint tour mode choice logsums (TourModeChoiceLogsumFullyJoint): the party shares the ride.
import modechoice as mc

config = mc.config("TourModeChoiceLogsumFullyJoint", constants={mc.SR: 1.5, mc.BIKE: -1.0})
