/*
 * Integration tests that run SearchActionObject against the in-process search-site proxy. The
 * fixture starts that proxy on a free port once for the class and sets the process-wide
 * WebRequest.DefaultWebProxy to it. Each test searches one keyword on one or more site display
 * names and checks titles, links, abstracts, times and counts against the seven documents the
 * proxy matches. WithFixedResponse temporarily swaps the proxy for a listener that returns one
 * fixed body, then puts the fixture's proxy back. The Sina test sets the static sinaWebcode to a
 * page of its own before searching.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MetaSearchEngine;
using Xunit;

namespace MetaSearchEngine.Tests
{
    /// <summary>Starts the search-site stand-in in this process and points every download at it.</summary>
    public class SearchSitesFixture
    {
        /// <summary>
        /// xUnit builds this once for SiteSearchTests through IClassFixture, so the proxy starts
        /// once and every test in the class shares its port and proxy setting.
        /// </summary>
        public SearchSitesFixture()
        {
            int port = SiteSearchTests.FreePort();
            SearchSites.Program.Start(port);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }
    }

    public class SiteSearchTests : IClassFixture<SearchSitesFixture>
    {
        public static int FreePort()
        {
            // Port 0 makes the OS pick an unused loopback port; the probe reads that port and
            // releases it so HttpListener can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Always asks for page 1. Site names are the display names, such as 百度网页, which
        /// SearchActionObject takes in an ArrayList.
        /// </summary>
        static MetaSearchEngineResult Search(string keyword, params string[] sites)
        {
            SearchActionObject search = new SearchActionObject(keyword, 1);
            search.GetMetaSearchEngineResult(new ArrayList(sites));
            return search.MetaSearchResult;
        }

        static string Time(string text)
        {
            // Builds the expected Time text. For example, "2010-05-03" parses to midnight of that
            // day and is then formatted with the current culture's default pattern, so
            // expectations follow the machine's culture.
            return Convert.ToDateTime(text).ToString();
        }

        /// <summary>Runs run with every download answered by one fixed response instead of the stand-in.</summary>
        static void WithFixedResponse(byte[] body, string contentEncoding, Action run)
        {
            int port = FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            // Answers every request, whatever host is asked for, with the same body and a utf-8
            // charset. The optional Content-Encoding header lets a test hand over compressed
            // bytes.
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerResponse response = listener.GetContext().Response;
                    response.ContentType = "text/html; charset=utf-8";
                    if (contentEncoding != null)
                        response.AddHeader("Content-Encoding", contentEncoding);
                    response.OutputStream.Write(body, 0, body.Length);
                    response.Close();
                }
            });
            // Keeps the fixture's proxy so that finally can restore it even when run throws,
            // leaving later tests pointed at the search-site proxy again.
            IWebProxy standIn = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                run();
            }
            finally
            {
                WebRequest.DefaultWebProxy = standIn;
                // Stopping the listener makes the waiting GetContext fail, which ends the loop
                // inside the task.
                listener.Stop();
            }
        }

        [Fact]
        public void BaiduWebReadsGb2312PagesWithTheirDisplayedLinks()
        {
            // 搜索 is in the titles of the first four documents but not in the GB2312 one or the
            // English ones, so the proxy lists those four in order with a total of 4.
            SearchEngineResult result = Search("搜索", "百度网页").BaiduSearchEngineResult;

            Assert.Equal(new[] { "元搜索引擎是什么", "回复：元搜索引擎是什么", "中文分词与搜索", "中文分词与搜索" },
                result.ResultEntryList.Select(e => e.Title));
            SearchResultEntry first = result.ResultEntryList[0];
            Assert.Equal("http://www.example.com/meta", first.Link);
            Assert.Equal("元搜索引擎把一个关键词交给多个搜索引擎，再按链接合并结果。", first.AbstractContent);
            // Baidu's entry shows only the day, so the expected time is midnight of 2010-05-03
            // rather than the stored 10:20.
            Assert.Equal(Time("2010-05-03"), first.Time);
            Assert.Equal("百度网页", first.Kind);
            Assert.Equal(4, result.ResultCount);
        }

        [Fact]
        public void GoogleReadsItsTotalInSimplifiedOrTraditionalWording()
        {
            // Only the two English titles contain "search" under the proxy's case-insensitive
            // match; "Search result ranking" counts as well.
            SearchEngineResult result = Search("search", "谷歌网页").GoogleSearchEngineResult;

            Assert.Equal(new[] { "http://www.example.org/meta-search", "http://www.example.org/ranking" },
                result.ResultEntryList.Select(e => e.Link));
            Assert.Equal("Meta search engines", result.ResultEntryList[0].Title);
            Assert.Equal("How search engines order the pages they find.", result.ResultEntryList[1].AbstractContent);
            Assert.Equal(2, result.ResultCount);

            // A fixed page in the traditional-Chinese wording with a thousands separator must
            // still give 1230, so the comma in 1,230 is dropped.
            byte[] traditional = Encoding.UTF8.GetBytes("<div>約有 1,230 項結果</div>");
            WithFixedResponse(traditional, null, () => Assert.Equal(1230, Search("search", "谷歌网页").GoogleSearchEngineResult.ResultCount));
        }

        [Fact]
        public void BingKeepsTitleLinkAndAbstract()
        {
            // 中文 is in two titles and in the GB2312 document's abstract, which gives three results
            // in Documents.All order.
            SearchEngineResult result = Search("中文", "必应网页").BingSearchEngineResult;

            Assert.Equal(new[] { "http://news.example.cn/segment", "http://www.example.net/segment", "http://blog.example.cn/gb2312" },
                result.ResultEntryList.Select(e => e.Link));
            Assert.Equal("GB2312 编码", result.ResultEntryList[2].Title);
            Assert.Equal("GB2312 是简体中文的字符编码。", result.ResultEntryList[2].AbstractContent);
            Assert.Equal(3, result.ResultCount);
        }

        [Fact]
        public void YoudaoAndYahooTogetherKeepBothSitesEntries()
        {
            MetaSearchEngineResult meta = Search("engine", "有道网页", "雅虎网页");

            SearchEngineResult youdao = meta.YoudaoSearchEngineResult;
            Assert.Equal(new[] { "Meta search engines", "Search result ranking" }, youdao.ResultEntryList.Select(e => e.Title));
            Assert.All(youdao.ResultEntryList, e => Assert.Equal("有道网页", e.Kind));
            Assert.Equal("http://www.example.org/ranking", youdao.ResultEntryList[1].Link);
            Assert.Equal("www.example.org", youdao.ResultEntryList[1].Source);
            Assert.Equal(Time("2011-01-08"), youdao.ResultEntryList[1].Time);
            Assert.Equal(2, youdao.ResultCount);

            SearchEngineResult yahoo = meta.YahooSearchEngineResult;
            Assert.Equal(new[] { "http://www.example.org/meta-search", "http://www.example.org/ranking" }, yahoo.ResultEntryList.Select(e => e.Link));
            Assert.All(yahoo.ResultEntryList, e => Assert.Equal("雅虎网页", e.Kind));
            Assert.Equal("A meta search engine sends one query to many search engines and merges the results.", yahoo.ResultEntryList[0].AbstractContent);
            Assert.Equal(2, yahoo.ResultCount);
        }

        [Fact]
        public void SosoReadsGb2312Pages()
        {
            // 关键词 is only in the first two abstracts. The proxy decodes the w parameter as GB2312,
            // so this passes only if the keyword arrives in that encoding.
            SearchEngineResult result = Search("关键词", "搜搜网页").SousouEngineResult;

            Assert.Equal(new[] { "http://www.example.com/meta", "http://bbs.example.com/thread12" }, result.ResultEntryList.Select(e => e.Link));
            Assert.Equal("回复：元搜索引擎是什么", result.ResultEntryList[1].Title);
            Assert.Equal(Time("2010-06-12"), result.ResultEntryList[1].Time);
            Assert.Equal(2, result.ResultCount);
        }

        [Fact]
        public void SogouPagesOnUntilAPageIsEmpty()
        {
            // All four matches fit on page 1 at the proxy's default size of 10. A page=2 request
            // starts at offset (2-1)*10 = 10 and lists no entries, and each link still appears
            // once here.
            SearchEngineResult result = Search("搜索", "搜狗网页").SogouSearchEngineResult;

            Assert.Equal(new[] { "http://www.example.com/meta", "http://bbs.example.com/thread12", "http://news.example.cn/segment", "http://www.example.net/segment" },
                result.ResultEntryList.Select(e => e.Link));
            Assert.Equal("中文分词与搜索", result.ResultEntryList[3].Title);
            Assert.Equal("句子切成词以后，搜索才能按词查找。", result.ResultEntryList[3].AbstractContent);
        }

        [Fact]
        public void BaiduNewsKeepsSameNewsCountAndOutlet()
        {
            // Of the four matches, the two titled 中文分词与搜索 collapse to the first, which leaves
            // three entries. That entry's same-news count is 2 - 1 = 1, and its outlet becomes
            // Source. A title held by one document shows no count, which reads as an empty
            // SameNum.
            SearchEngineResult result = Search("搜索", "百度新闻").BaiduNewsResult;

            Assert.Equal(new[] { "http://www.example.com/meta", "http://bbs.example.com/thread12", "http://news.example.cn/segment" },
                result.ResultEntryList.Select(e => e.Link));
            SearchResultEntry news = result.ResultEntryList[2];
            Assert.Equal("中文分词与搜索", news.Title);
            Assert.Equal("1", news.SameNum);
            Assert.Equal("人民网", news.Source);
            Assert.Equal("百度新闻", news.Kind);
            // The news page shows seconds, so the full stored time is expected, not just the day.
            Assert.Equal(Time("2010-07-01 21:30:00"), news.Time);
            Assert.Equal("", result.ResultEntryList[0].SameNum);
            Assert.Equal(3, result.ResultCount);
        }

        [Fact]
        public void QihuForumKeepsAuthorCountsAndSource()
        {
            // ReplyNum counts documents titled 回复： plus the post's title: one for the first post
            // and none for the reply. BrowseNum comes from a counter kept for the whole process
            // and raised on every display, so only a positive integer is required.
            SearchEngineResult result = Search("元搜索", "奇虎论坛").QihuForumResult;

            Assert.Equal(new[] { "元搜索引擎是什么", "回复：元搜索引擎是什么" }, result.ResultEntryList.Select(e => e.Title));
            SearchResultEntry reply = result.ResultEntryList[1];
            Assert.Equal("http://bbs.example.com/thread12", reply.Link);
            Assert.Equal("李四", reply.Author);
            Assert.Equal("bbs.example.com", reply.Source);
            Assert.Equal("0", reply.ReplyNum);
            Assert.Matches("^[1-9][0-9]*$", reply.BrowseNum);
            Assert.Equal(Time("2010-06-12 08:05"), reply.Time);
            Assert.Equal("1", result.ResultEntryList[0].ReplyNum);
        }

        [Fact]
        public void SinaMicroBlogMakesRelativeTimesAbsoluteAndLinksTheQuotedAuthor()
        {
            // sinaWebcode is static, so this page stays set for any later search in the same
            // process. It holds three posts, each opened by a head_pic block and closed before the
            // next DIV class=rt.
            SearchActionObject.sinaWebcode =
                "<DIV class=head_pic><A href=\"http://t.sina.com.cn/xiaoming\"><IMG title=小明 dynamic-src=\"a.jpg\"></A></DIV>\n" +
                "<p><a href=\"http://t.sina.com.cn/xiaoming\">小明</a>：今天试了元搜索</p>\n" +
                "<CITE><A href=\"#\"><STRONG>今天 10:30</STRONG></A></CITE> <strong>来自</strong>新浪微博</div>\n<DIV class=rt>\n" +
                "<DIV class=head_pic><A href=\"http://t.sina.com.cn/xiaohong\"><IMG title=小红 dynamic-src=\"b.jpg\"></A></DIV>\n" +
                "<p><a href=\"http://t.sina.com.cn/xiaohong\">小红</a>：转发 http://sinaurl.cn/abc 看看</p>\n" +
                "<A href=\"http://t.sina.com.cn/1000000004\">@小刚：元搜索把结果合并 <SPAN class=\"source_att MIB_linkbl\"><a>原文转发<em>(12)</em></a> <a>原文评论(3)</a></SPAN></A>\n" +
                "<CITE><A href=\"#\"><STRONG>5分钟前</STRONG></A></CITE> <cite><a href=\"#\" target=\"_blank\">iPhone客户端</a></cite></div>\n<DIV class=rt>\n" +
                "<DIV class=head_pic><A href=\"http://t.sina.com.cn/xiaogang\"><IMG title=小刚 dynamic-src=\"c.jpg\"></A></DIV>\n" +
                "<p><a href=\"http://t.sina.com.cn/xiaogang\">小刚</a>：转发</p>\n" +
                "<A href=\"http://t.sina.com.cn/1000000005\">没有署名的原文 <SPAN class=\"source_att MIB_linkbl\"><a>原文转发(1)</a></SPAN></A>\n" +
                "<CITE><A href=\"#\"><STRONG>30秒前</STRONG></A></CITE> <strong>来自</strong>新浪微博</div>\n<DIV class=rt>\n";

            SearchEngineResult result = Search("元搜索", "新浪微博").SinaMicroBlogResult;

            Assert.Equal(new[] { "http://t.sina.com.cn/xiaoming", "http://t.sina.com.cn/xiaohong", "http://t.sina.com.cn/xiaogang" }, result.ResultEntryList.Select(e => e.Link));
            SearchResultEntry post = result.ResultEntryList[0];
            // 今天 10:30 expects today's short date plus the clock time. 5分钟前 expects a time four to
            // six minutes before now, which leaves slack for the test's own run time.
            Assert.Equal(DateTime.Today.ToShortDateString() + " 10:30", post.Time);
            Assert.Equal("今天试了元搜索", post.Title);
            Assert.Equal("小明", post.Author);
            Assert.Equal("新浪微博", post.Source);
            Assert.Equal("", post.AbstractContent);

            SearchResultEntry forward = result.ResultEntryList[1];
            Assert.InRange(DateTime.Now - DateTime.Parse(forward.Time), TimeSpan.FromMinutes(4), TimeSpan.FromMinutes(6));
            Assert.Contains("<a href=\"http://sinaurl.cn/abc\"", forward.Title);
            // The quoted @author becomes a link to the quoted post's address, keeping the text
            // after the colon. The counts 12 and 3 come from the source_att span, even with the em
            // tag, and the client name comes from the second cite.
            Assert.Equal("<a href=\"http://t.sina.com.cn/1000000004\"target=\"_blank\">@小刚</a>：元搜索把结果合并", forward.AbstractContent);
            Assert.Equal("iPhone客户端", forward.Source);
            Assert.Equal("12", forward.BrowseNum);
            Assert.Equal("3", forward.ReplyNum);
            // A quoted post with no @author keeps only its plain text, without a link.
            Assert.Equal("没有署名的原文", result.ResultEntryList[2].AbstractContent);
        }

        [Fact]
        public void BaiduBlogListsEachEntryOnce()
        {
            // Each of the four matches appears once, in Documents.All order. The last entry's time
            // includes the HH:mm that the blog page shows.
            SearchEngineResult result = Search("搜索", "百度博客").BaiduBlogResult;

            Assert.Equal(new[] { "http://www.example.com/meta", "http://bbs.example.com/thread12", "http://news.example.cn/segment", "http://www.example.net/segment" },
                result.ResultEntryList.Select(e => e.Link));
            Assert.Equal("元搜索引擎把一个关键词交给多个搜索引擎，再按链接合并结果。", result.ResultEntryList[0].AbstractContent);
            Assert.Equal(Time("2010-07-02 09:15"), result.ResultEntryList[3].Time);
            Assert.Equal(4, result.ResultCount);
        }

        [Fact]
        public void MergeKeepsOneEntryPerLinkFromTheFirstSiteInMergeOrder()
        {
            // 搜索 gives Soso four entries, blog four and news three, 11 in all, but only four
            // distinct links. The link all three sites return is kept from news, and the one only
            // Soso and blog return is kept from blog, so the order in which the names are passed
            // does not decide which entry wins.
            MetaSearchEngineResult meta = Search("搜索", "搜搜网页", "百度博客", "百度新闻");

            Assert.Equal(11, meta.SousouEngineResult.ResultEntryList.Count + meta.BaiduBlogResult.ResultEntryList.Count
                + meta.BaiduNewsResult.ResultEntryList.Count);
            Assert.Equal(4, meta.MetaResultDict.Count);
            Assert.Equal("百度新闻", meta.MetaResultDict["http://news.example.cn/segment"].Kind);
            Assert.Equal("百度博客", meta.MetaResultDict["http://www.example.net/segment"].Kind);
        }

        [Fact]
        public void GetHttpPageSourceCodeUnwrapsGzipAndGivesEmptyTextOnFailure()
        {
            SearchActionObject search = new SearchActionObject("x", 1);
            MemoryStream zipped = new MemoryStream();
            // Disposing the GZipStream at the end of the using block writes the gzip trailer, so
            // ToArray after it holds a complete stream.
            using (GZipStream gzip = new GZipStream(zipped, CompressionMode.Compress))
                gzip.Write(Encoding.UTF8.GetBytes("<p>元搜索</p>"));

            WithFixedResponse(zipped.ToArray(), "gzip",
                () => Assert.Equal("<p>元搜索</p>", search.GetHttpPageSourceCode("http://gzip.example.com/", "utf-8")));
            // With the fixed listener gone, the default proxy is the search-site one again, which
            // answers an unknown host with 404; the method then gives an empty string.
            Assert.Equal("", search.GetHttpPageSourceCode("http://no-such-site.example.com/", "utf-8"));
        }
    }
}
