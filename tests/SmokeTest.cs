using CYVATEC.SesameSpell.BLL;
using CYVATEC.SesameSpell.Entity;
using Xunit;

namespace CYVATEC.SesameSpell.Tests
{
    public class SmokeTest
    {
        [Fact]
        public void CompanyIsCreatedAndFound()
        {
            var bll = new TB_CompanyBLL();
            var c = bll.Create(new TB_Company { AccountId = "a1", Name = "n" });
            Assert.Equal("n", bll.GetByID(c.Id.ToString()).Name);
        }
    }
}
