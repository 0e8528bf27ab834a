using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("tests.PortalLast", "tests")]

namespace tests
{
    /// <summary>
    /// Runs the page tests last: once System.Web has set up its hosting in the test process, Mono's
    /// ConfigurationManager no longer reads the tests' App.config, which the service tests need.
    /// </summary>
    public class PortalLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains("Portal") ? 1 : 0);
        }
    }
}
