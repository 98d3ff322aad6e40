using System;
using System.Linq;

namespace Lorbenia.eDesk.Bulk.Sender.Core {
    /// <summary>
    /// Tells whether the code runs inside the MSTest unit test framework (its assembly is loaded).
    /// </summary>
    public static class UnitTestDetector {
        private const string TestFrameworkAssembly = "Microsoft.VisualStudio.QualityTools.UnitTestFramework";

        public static bool IsInUnitTest { get; } =
            AppDomain.CurrentDomain.GetAssemblies().Any(a => a.FullName.StartsWith(TestFrameworkAssembly, StringComparison.OrdinalIgnoreCase));
    }
}
