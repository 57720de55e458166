# The mode choice logsums of usual workplace location (TourModeChoiceLogit), as the work tour's.
import modechoice as mc

config = mc.config("TourModeChoiceLogit", constants={mc.SR: -0.5})
