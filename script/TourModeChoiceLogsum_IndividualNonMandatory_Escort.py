# Escort tour mode choice logsums (TourModeChoiceLogsumINMEscort): the escorted person rides along.
import modechoice as mc

config = mc.config("TourModeChoiceLogsumINMEscort", constants={mc.SR: 1.0, mc.TRANSIT: -1.0, mc.BIKE: -1.0})
