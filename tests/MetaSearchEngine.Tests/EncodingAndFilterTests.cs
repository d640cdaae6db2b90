/*
 * Checks two static helpers: keyword percent-escaping, where one two-character keyword gives
 * different bytes for GB2312 and UTF-8, and HTML tag stripping that keeps text and character
 * entities.
 */
using MetaSearchEngine;
using Xunit;

namespace MetaSearchEngine.Tests
{
    public class EncodingAndFilterTests
    {
        [Fact]
        public void ChangeKeywordEncodingGivesTheKeywordInTheNamedCodePage()
        {
            Assert.Equal("%b2%e2%ca%d4", SearchActionObject.ChangeKeywordEncoding("测试", "gb2312"));
            Assert.Equal("%e6%b5%8b%e8%af%95", SearchActionObject.ChangeKeywordEncoding("测试", "utf-8"));
        }

        [Fact]
        public void FilterHTMLTagDropsTagsAndKeepsTextAndEntities()
        {
            Assert.Equal("元搜索 &amp; search", Util.FilterHTMLTag("<p><b>元搜索</b> &amp; <a href=\"x\">search</a></p>"));
        }
    }
}
