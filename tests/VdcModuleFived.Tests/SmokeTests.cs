using Xunit;

namespace VdcModuleFived.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void HostStarts()
        {
            Ui.Run(() =>
            {
                var host = Ui.StartHost();
                Assert.Equal("Schedule", host.RibbonControlProperty.Pages[2].Name);
            });
        }
    }
}
