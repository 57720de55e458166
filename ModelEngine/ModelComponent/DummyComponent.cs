namespace ModelComponent
{
    /// <summary>A component that only loads its input references.</summary>
    public class DummyComponent : ModelComponent
    {
        public override int Run()
        {
            foreach (var reference in DataReferences.Values)
            {
                if (!reference.IsOutput)
                {
                    System.Console.WriteLine("{0}: {1} rows", reference.Name, reference.AllData.Count);
                }
            }
            return 0;
        }
    }

    /// <summary>A component that loads its references, with the region's zone count.</summary>
    public class ModelComponentForTests : DummyComponent
    {
        public int NZONES { get; set; }
    }
}
