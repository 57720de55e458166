from datarefs import ref

config = {
    "type": "DataAssemblyComponent",
    "dataReferences": [
        ref("constantsgrid", "ConstantsGridTestInt", columns=["a", "b", "c", "d"],
            rows=[[1, 2, 3, 4], [5, 6, 7, 8], [9, 10, 11, 12], [13, 14, 15, 16], [17, 18, 19, 20]]),
        ref("constantsgrid", "ConstantsGridTestDouble", columns=["a", "b", "c", "d"],
            rows=[[1.1, 2, 3, 4], [5, 6, 7, 8], [9, 10, 11, 12], [13, 14, 15, 16.7]]),
    ],
}
