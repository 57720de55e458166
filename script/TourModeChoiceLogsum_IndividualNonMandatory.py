# Individual non-mandatory tour mode choice logsums (TourModeChoiceLogsumIndNonMnd).
import modechoice as mc

config = mc.config("TourModeChoiceLogsumIndNonMnd", constants={mc.SR: 0.3, mc.TRANSIT: -0.5})
