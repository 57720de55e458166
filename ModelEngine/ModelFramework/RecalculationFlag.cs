namespace ModelFramework
{
    /// <summary>
    /// Shared by the alternatives whose durable values (those of the decision maker) are shared: it
    /// tells them when to recompute their durable part. Until a decision maker is set they recompute
    /// at every calculation; after that, once each time the decision maker changes.
    /// </summary>
    public class RecalculationFlag
    {
        private int? decisionMaker;

        /// <summary>Changes with each new decision maker; 0 before the first.</summary>
        public int Version { get; private set; }

        public void SetDecisionMaker(int id)
        {
            if (decisionMaker != id)
            {
                decisionMaker = id;
                Version++;
            }
        }
    }
}
