# The skims by time of day: highway TIME, DIST and TOLL of the peak (6:00-9:00, 15:30-19:00) and
# off-peak periods, and the walk to transit skims, for every time.
from datarefs import ref

PERIODS = [(0, 6, "OffPeak"), (6, 9, "Peak"), (9, 15.5, "OffPeak"), (15.5, 19, "Peak"), (19, 24, "OffPeak")]

def highway(name="Highway", cores=["TIME", "DIST", "TOLL"]):
    return [ref("matrixreader", "%s%d" % (name, i), filename="../data/%s_Hwy.DAT" % f, columns=cores, startTime=s, endTime=e)
            for i, (s, e, f) in enumerate(PERIODS)]

def transit():
    return [ref("matrixreader", "Transit", filename="../data/Peak_WTrn.DAT",
                columns=["TRNTIME", "WLKACC", "WLKEGR", "IWAIT", "XWAIT", "FARE"])]
