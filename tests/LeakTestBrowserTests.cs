using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    public class LeakTestBrowserTests
    {
        [Fact]
        public void FolderNameWithAnIllegalCharacterIsRefused()
        {
            // A '/' makes the name invalid; the same name with a space passes.
            Assert.False( LeakTestBrowser.IsValidFolderName( "Main St/No 4" ) );
            Assert.True( LeakTestBrowser.IsValidFolderName( "Main St No 4" ) );
        }
    }
}
