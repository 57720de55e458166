import vehicleavailability as va

config = va.config({"name": "AUTOS", "alternatives": va.alternatives})
