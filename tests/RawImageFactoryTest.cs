using com.bridenia.RStacker.RawImage;
using Xunit;

namespace com.bridenia.Tests
{
    public class RawImageFactoryTest
    {
        [Fact]
        public void DngNameGivesDngImageAndOtherNamesGiveCR2Image()
        {
            Assert.IsType<DngImage>(RawImageFactory.CreateRawImage("a.DNG"));
            Assert.IsType<CR2Image>(RawImageFactory.CreateRawImage("a.cr2"));
            Assert.IsType<CR2Image>(RawImageFactory.CreateRawImage(""));
        }
    }
}
