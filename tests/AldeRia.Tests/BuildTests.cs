using Xunit;

namespace AldeRia.Tests
{
    public class BuildTests
    {
        [Fact]
        public void PartsLoad()
        {
            Assert.Equal("AldeRia.Branch", typeof(AldeRia.Branch.bllBase).Assembly.GetName().Name);
        }
    }
}
