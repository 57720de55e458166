import vehicleavailability as va

config = va.config({"name": "AUTOS", "model": "nested", "alternatives": va.alternatives, "nests": va.nests})
