# Helpers for configuration scripts. A script binds its configuration to a dict named config:
# "type" names the component class, the other keys set its properties, and "dataReferences"
# lists its data references, each a dict made by the functions below. File names are relative
# to the script's folder.

def ref(type, name, **more):
    """A data reference of the given kind (dbffile, memory, constant, constantsgrid, computed)."""
    more.update(type=type, name=name, isOutput=more.get("isOutput", False))
    return more

def dbf(name, filename, columns, **more):
    """A DBF file read with the given columns, in that order."""
    return ref("dbffile", name, filename=filename, columns=columns, **more)

def output(name, filename, columns, **more):
    """A DBF file written with the given columns."""
    return ref("dbffile", name, filename=filename, columns=columns, isOutput=True, **more)
