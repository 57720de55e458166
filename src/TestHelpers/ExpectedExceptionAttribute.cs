/*
 * Restores the NUnit 2 style expected-exception check. The attribute wraps the test's command in a
 * delegating command that runs the test, catches whatever it throws, and turns that outcome into
 * the test result. The test fails if it throws nothing, throws a type other than the exact
 * expected one, or, where ExpectedMessage is set, throws with a different message; otherwise it
 * passes.
 */
using System;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Commands;

namespace NUnit.Framework
{
    /// <summary>
    /// Gives NUnit 3 back the attribute that NUnit 2 had: the test passes only when it throws the
    /// named exception type and, where ExpectedMessage is given, that message.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class ExpectedExceptionAttribute : NUnitAttribute, IWrapTestMethod
    {
        private readonly Type expectedExceptionType;

        public ExpectedExceptionAttribute(Type type)
        {
            expectedExceptionType = type;
        }

        /// <summary>The message the exception must carry; null accepts any.</summary>
        public string ExpectedMessage { get; set; }

        public TestCommand Wrap(TestCommand command)
        {
            return new ExpectedExceptionCommand(command, expectedExceptionType, ExpectedMessage);
        }

        private class ExpectedExceptionCommand : DelegatingTestCommand
        {
            private readonly Type expectedType;
            private readonly string expectedMessage;

            public ExpectedExceptionCommand(TestCommand innerCommand, Type expectedType, string expectedMessage)
                : base(innerCommand)
            {
                this.expectedType = expectedType;
                this.expectedMessage = expectedMessage;
            }

            public override TestResult Execute(TestExecutionContext context)
            {
                Exception caught = null;
                try
                {
                    // The result this call returns is discarded; the outcome decided below is
                    // written to context.CurrentResult instead.
                    innerCommand.Execute(context);
                }
                catch (Exception ex)
                {
                    // An NUnitException that wraps another exception is unwrapped, so the test's
                    // own exception is the one compared; an NUnitException with no inner exception
                    // is compared as itself.
                    caught = ex is NUnitException && ex.InnerException != null ? ex.InnerException : ex;
                }

                if (caught == null)
                {
                    context.CurrentResult.SetResult(ResultState.Failure,
                        string.Format("Expected {0} but no exception was thrown", expectedType.Name));
                }
                else if (caught.GetType() != expectedType)
                {
                    // The type must match exactly, so a subclass fails here, for example
                    // ArgumentNullException thrown when ArgumentException is expected.
                    context.CurrentResult.SetResult(ResultState.Failure,
                        string.Format("Expected {0} but got {1}: {2}", expectedType.Name, caught.GetType().Name, caught.Message));
                }
                else if (expectedMessage != null && caught.Message != expectedMessage)
                {
                    // The message is compared by exact, case-sensitive equality, and only when
                    // ExpectedMessage is not null.
                    context.CurrentResult.SetResult(ResultState.Failure,
                        string.Format("Expected message \"{0}\" but got \"{1}\"", expectedMessage, caught.Message));
                }
                else
                {
                    context.CurrentResult.SetResult(ResultState.Success);
                }
                return context.CurrentResult;
            }
        }
    }
}
