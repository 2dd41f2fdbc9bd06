using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test
{
    public class AmountsToWordsTests
    {
        [Fact]
        public void ConvertToWords_WritesDollarsAndCents()
        {
            Assert.Equal("One Thousand Two Hundred and Thirty Four Dollars and 5 Cents", 1234.05m.ConvertToWords());
        }
    }
}
