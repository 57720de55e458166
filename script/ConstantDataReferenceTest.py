from datarefs import ref

config = {
    "type": "DataAssemblyComponent",
    "dataReferences": [
        ref("constant", "ConstantsInt", columns=["first", "second"], values=[1, 2]),
        ref("constant", "ConstantsDbl", columns=["first", "second", "third"], values=[1.1, 2.2, 3.3]),
    ],
}
