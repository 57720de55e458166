from datarefs import ref

config = {
    "type": "DataAssemblyComponent",
    "dataReferences": [
        ref("constant", "DataRefOne", columns=["one", "two"], values=[1, 2]),
        ref("constant", "DataRefTwo", columns=["pi"], values=[3.14]),
        ref("computed", "computedValues", expressions=[
            ("equalityTest1", "one == 1"),
            ("equalityTest2", "two == 2.0"),
            ("inequalityTestLt", "one < two"),
            ("inequalityTestGt", "one > two"),
            ("additionTest", "one + two"),
            ("multiplicationTest", "two * pi"),
            ("orTest", "inequalityTestGt or equalityTest1"),
            ("subtractionTest", "one - two"),
            ("divisionTest", "pi / two"),
            ("cascadeTest", "inequalityTestGt * additionTest"),
            ("cascadeTest2", "additionTest + equalityTest1"),
        ]),
    ],
}
