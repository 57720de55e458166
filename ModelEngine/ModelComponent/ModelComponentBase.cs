namespace ModelComponent
{
    /// <summary>
    /// The alternatives of a component's choice as configured: intrinsic values, coefficients,
    /// constants and names, indexed in step.
    /// </summary>
    public class ModelComponentBase
    {
        public object[] altIntrinsicValues;
        public double[][] durableCoeffs;
        public double[][] transientCoeffs;
        public double[] altSpecificConsts;
        public string[] altNames;
    }
}
