namespace Tests.ModelComponent
{
    /// <summary>
    /// NUnit's category attribute under the name Category, for the tests of this namespace and of
    /// Tests.Integration. Some of them alias Category to NUnit's CategoryAttribute and also import
    /// NUnit.Framework, so that [Category] finds both Category and CategoryAttribute, which the C#
    /// compiler rejects as ambiguous (CS1614). Members of the test's own namespace are found before
    /// its usings: here Category is this attribute and CategoryAttribute a class that is no attribute,
    /// so [Category] means this one.
    /// </summary>
    public class Category : NUnit.Framework.CategoryAttribute
    {
        public Category(string name) : base(name)
        {
        }
    }

    /// <summary>Not an attribute: hides NUnit's CategoryAttribute from [Category].</summary>
    public static class CategoryAttribute
    {
    }
}

namespace Tests.Integration
{
    /// <summary>As Tests.ModelComponent.Category.</summary>
    public class Category : ModelComponent.Category
    {
        public Category(string name) : base(name)
        {
        }
    }

    /// <summary>As Tests.ModelComponent.CategoryAttribute.</summary>
    public static class CategoryAttribute
    {
    }
}
