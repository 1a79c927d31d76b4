using Xunit;
namespace CYVATEC.SesameSpell.Tests
{
    public class ProbeTest
    {
        [Fact]
        public void Probe()
        {
            Host.NewRequest("8.8.8.8");
            Host.StartHub();
            Assert.Equal("[en] 你好", new CYVATEC.SesameSpell.BLL.ChatBaseBLL().WCFTranslation(new System.Collections.Generic.List<string> { "你好" }, "zh-CN", "en")[0]);
        }
    }
}
