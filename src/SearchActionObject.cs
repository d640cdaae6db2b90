/*
 * Runs one keyword against a chosen set of search and community sites, scrapes each site's result
 * pages with regular expressions into SearchResultEntry records, and merges them by link. The
 * constructor percent-encodes the keyword twice, once as UTF-8 and once as GB2312. Each per-site
 * Get...ResultPage method builds its URL from the form that site takes, fetches through
 * GetHttpPageSourceCode, and fills its own member of the shared MetaSearchEngineResult.
 * GetMetaSearchEngineResult runs some handlers on worker threads and some inline, joins the
 * started threads, and only then calls DifferentSearchResultStatistics to merge the lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
namespace MetaSearchEngine
{
    /// <summary>
    /// An instance serves one keyword and one page count, and its handlers write into
    /// metaSearchResult. sinaWebcode, strWebData, pagenum and statuscount are static, so every
    /// instance and thread shares them.
    /// </summary>
    public class SearchActionObject
    {
       
        /// <summary>
        /// Page source that GetsinaMicroBlogResultPage parses in place of a download. It is read as
        /// it stands, so it must be assigned before that handler runs. It is shared by all
        /// instances.
        /// </summary>
        public static string sinaWebcode = "";
        /// <summary>
        /// GetHttpPageSourceCode sets this to the body it has just read, or clears it when a
        /// request fails. Handlers on several threads write it, so after a search it holds
        /// whichever page finished last.
        /// </summary>
        public static string strWebData = "";
        private const string errorFlag = "出错";
        private string keyword;
        /// <summary>
        /// Used in the query strings of the Bing, Yahoo, Google and Youdao handlers.
        /// </summary>
        private string keyword_utf8 = "";//UTF-8编码
        /// <summary>
        /// Used by the Baidu, Sogou, Qihu and Soso handlers. A common Chinese character becomes two
        /// %XX groups here, against three in keyword_utf8.
        /// </summary>
        private string keyword_gbk = "";//GBK编码
        /// <summary>
        /// Each handler writes only its own source's SearchEngineResult or list in this object. The
        /// worker threads therefore touch different members until the merge reads them all.
        /// </summary>
        private MetaSearchEngineResult metaSearchResult;
        /// <summary>
        /// Static and shared by every instance. GetQihuForumResultPage adds it to pageNum, so at
        /// its initial value of 1 that handler fetches one page more than pageNum.
        /// </summary>
        public static int pagenum=1;
        /// <summary>
        /// The number of result pages to request per site. Each handler turns it into its own query
        /// offsets, traced in the handlers below. The Youdao and Soso handlers do not read it.
        /// </summary>
        public int pageNum = 1;

        /// <summary>
        /// GB2312 and GBK are code-page encodings that .NET knows only once their provider is
        /// registered, so it is registered before the first keyword or page is encoded.
        /// </summary>
        static SearchActionObject()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Both encoded forms are built here, before any handler, threaded or inline, reads them.
        /// The gb2312 lookup depends on the code page provider that the static constructor
        /// registers.
        /// </summary>
        public SearchActionObject(string keyword,int pageNum)
        {
            this.keyword = keyword;
            this.pageNum = pageNum;
            keyword_utf8 = ChangeKeywordEncoding(keyword, "utf-8");
            keyword_gbk = ChangeKeywordEncoding(keyword, "gb2312");
           metaSearchResult = new MetaSearchEngineResult(keyword);
        }


        /// <summary>
        /// Replacing the object through the setter redirects every handler that runs afterwards.
        /// DifferentSearchResultStatistics merges whichever object is held when it runs.
        /// </summary>
        public MetaSearchEngineResult MetaSearchResult
        {
            set { metaSearchResult = value; }
            get { return metaSearchResult; }
        }

        public static int statuscount=0;
        #region 关键词编码转换
        /// <summary>
        /// 编码转换
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public static string ChangeKeywordEncoding(string keyword, string codeType)
        {
            // UrlEncode writes each byte of the keyword in the given encoding as %XX, and writes a
            // space as '+'. "a b" gives "a+b" under either encoding, while Chinese text gives
            // different byte sequences under utf-8 and gb2312.
            return HttpUtility.UrlEncode(keyword, Encoding.GetEncoding(codeType));
        }
        #endregion
        #region 进行元搜索：入口
        /// <summary>
        /// 进行元搜索，并统计结果
        /// </summary>
        public void GetMetaSearchEngineResult(System.Collections.ArrayList al)
        {

            // al holds source labels that are tested with Contains, and a label not tested below
            // has no effect. A Thread object is built for every source up front, but only the
            // branches below start them. The Baidu web, Youdao and Soso handlers run on the
            // calling thread instead.
            Thread baiduThread = new Thread(new ThreadStart(GetBaiduResultPage));
            Thread googleThread = new Thread(new ThreadStart(GetGoogleResultPage));
            Thread bingThread = new Thread(new ThreadStart(GetBingResultPage));
            Thread sogouThread = new Thread(new ThreadStart(GetSogouResultPage));
            Thread yahooThread = new Thread(new ThreadStart(GetYahooResultPage));
            Thread baiduNewsThread = new Thread(new ThreadStart(GetBaiduNewsResultPage));
            Thread qihuForumThread = new Thread(new ThreadStart(GetQihuForumResultPage));
            Thread sinaMicroBlogThread = new Thread(new ThreadStart(GetsinaMicroBlogResultPage));
            Thread baiduBlogThread = new Thread(new ThreadStart(GetBaiduBlogResultPage));
            Thread youdaoThread = new Thread(new ThreadStart(GetYoudaoResultPage));
            // The Baidu web handler runs inline and returns before any worker is started. Its
            // requests therefore finish before any other source begins.
            if (al.Contains("百度网页"))
            {
               
                
               GetBaiduResultPage();
            }
            // Google and Bing start here and keep running while the calling thread works through
            // the Youdao and Soso handlers below.
            if (al.Contains("谷歌网页"))                                                           
            {
                googleThread.Start();
               
            }
            if (al.Contains("必应网页"))
            {
                
                bingThread.Start();
               
            }
            if (al.Contains("有道网页"))
            {
              
                // youdaoThread is built above, but this branch calls the handler directly. The
                // caller blocks on its eleven requests while any started workers run.
                GetYoudaoResultPage();
                          
            }
            if (al.Contains("搜搜网页"))
            {
                // No Thread object exists for this source, so the handler runs inline and makes a
                // single request.
                GetSousouResultPage();
                
            }
            // From here on, each selected source gets its own worker, and all of them run at once
            // with whatever was started above.
            if (al.Contains("搜狗网页"))
            {
                sogouThread.Start();
               
            }
            if (al.Contains("雅虎网页"))
            {
                yahooThread.Start();
                
            }
            if (al.Contains("百度新闻"))
            {
                baiduNewsThread.Start();
              
            }
            if (al.Contains("奇虎论坛"))
            {
              
                qihuForumThread.Start();
               
            }
            if (al.Contains("新浪微博"))
            {
                sinaMicroBlogThread.Start();
              
            }
            if (al.Contains("百度博客"))
            {
                baiduBlogThread.Start();
                
            }
            // The join phase repeats the start conditions so that only started threads are joined,
            // because Thread.Join on a thread that was never started throws ThreadStateException.
            // The Baidu web branch has nothing to wait for, because that handler ran inline.
            if (al.Contains("百度网页"))
            {
            }
            if (al.Contains("谷歌网页"))
            {
                googleThread.Join();
            }
            if (al.Contains("必应网页"))
            {
                bingThread.Join();
            }
            if (al.Contains("搜狗网页"))
            {
                sogouThread.Join();
            }
            if (al.Contains("雅虎网页"))
            {
                yahooThread.Join();
            }
            if (al.Contains("百度新闻"))
            {
                baiduNewsThread.Join();
            }
            if (al.Contains("奇虎论坛"))
            {
                qihuForumThread.Join();
            }
            if (al.Contains("新浪微博"))
            {
                sinaMicroBlogThread.Join();
            }
            if (al.Contains("百度博客"))
            {
                baiduBlogThread.Join();
            }
            // This runs only after every started worker has been joined, so every selected handler
            // has finished writing its list before the merge reads it.
            DifferentSearchResultStatistics();


           
        }
        #endregion
        #region 按标题去重统计结果
        /// <summary>
        /// 按标题去重统计结果
        /// </summary>
        private void DifferentSearchResultStatistics()
        {
            // The lists are folded in a fixed order, keyed by Link: Baidu web, Google, Yahoo,
            // Bing, Sogou, Baidu news, Qihu, microblog, Baidu blog, Youdao, Soso. When two sources
            // return the same link, the entry from the earlier source is kept. For example, a link
            // found by both Google and Bing is stored from the Google entry.
            foreach (SearchResultEntry search in  metaSearchResult.BaiduSearchEngineResult.ResultEntryList)
            {
                // ContainsKey guards Add, which would throw on a repeated key. The check also
                // collapses repeats inside a single source's list, since entries with identical
                // Link text share one key.
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    // The dictionary holds a separate SearchResultEntry object built from the
                    // source entry, not the instance held in the per-source list.
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.GoogleSearchEngineResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.YahooSearchEngineResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.BingSearchEngineResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.SogouSearchEngineResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }

            foreach (SearchResultEntry search in metaSearchResult.BaiduNewsResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.QihuForumResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.SinaMicroBlogResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.BaiduBlogResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            foreach (SearchResultEntry search in metaSearchResult.YoudaoSearchEngineResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
            // The Soso list is merged last, so its entries only add links that no earlier source
            // returned.
            foreach (SearchResultEntry search in metaSearchResult.SousouEngineResult.ResultEntryList)
            {
                if (!metaSearchResult.MetaResultDict.ContainsKey(search.Link))
                {
                    metaSearchResult.MetaResultDict.Add(search.Link, new SearchResultEntry(search));
                }

            }
        }
        #endregion
        #region 获取网页源代码
        /// <summary>
        /// 获取网页源代码
        /// </summary>
        /// <param name="url"></param>
        /// <param name="codeType"></param>
        /// <returns></returns>
        public string GetHttpPageSourceCode(string url, string codeType)
        {
            Encoding encoding;
            string pageData = "";
            // Sends one GET and returns the decoded body, or "" when anything throws. Because of
            // this, callers can append pages with += without checks, and a failed page adds
            // nothing.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
            httpRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 5.0; .NET CLR 1.1.4322; .NET CLR 2.0.50215;)";
            Match match = Regex.Match(url, "(http://).[^/]*[?=/]", RegexOptions.IgnoreCase);
            httpRequest.Referer = match.Groups[0].Value;
            httpRequest.Method = "GET";
            HttpWebResponse httpResponse = null;
            try
            {
                httpRequest.Timeout = 100000;//httpweb请求超时时间为100秒
                // GetResponse throws WebException on timeouts and on error status codes. The outer
                // catch turns any of these into the empty result.
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                Stream stream = httpResponse.GetResponseStream();
                // codeType picks the decoding. "auto" reads the charset from the Content-Type
                // header, the three named values force that encoding, and any other string falls
                // back to UTF-8.
                switch (codeType)
                {
                    case "auto":
                        try
                        {
                            encoding = Encoding.Default;
                            string contenttypestr = httpResponse.ContentType.ToLower();
                            // The lookbehind takes everything after "charset=", so "text/html;
                            // charset=gbk" gives "gbk". If the header is missing, has no charset,
                            // or names an encoding GetEncoding does not know, the exception lands
                            // in the catch and Encoding.Default is used.
                            Match charsetmatch = Regex.Match(contenttypestr, "(?<=charset=)([^<]*)*", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                            encoding = Encoding.GetEncoding(charsetmatch.ToString());
                        }
                        catch
                        {
                            encoding = Encoding.Default;
                        }
                        break;
                    case "gb2312":
                        encoding = Encoding.GetEncoding("gb2312");
                        break;
                    case "gbk":
                        encoding = Encoding.GetEncoding("gbk");
                        break;
                    case "utf-8":
                        encoding = Encoding.UTF8;
                        break;
                    default:
                        encoding = Encoding.UTF8;
                        break;
                }


                // Only a Content-Encoding of exactly "gzip" is unzipped here. The request leaves
                // AutomaticDecompression at its default, so a compressed body arrives as raw
                // bytes. Any other content encoding is read as it stands.
                if (httpResponse.ContentEncoding == "gzip")//解压缩
                {
                    GZipStream gzip = new GZipStream(stream, CompressionMode.Decompress);
                    StreamReader reader = new StreamReader(gzip, encoding);
                    // This StreamReader constructor detects byte order marks, so a BOM at the
                    // start of the body overrides the encoding chosen above.
                    pageData = reader.ReadToEnd();
                    strWebData = pageData;
                    // Closing the reader closes the stream beneath it, including the GZipStream
                    // and the response stream in the compressed case.
                    reader.Close();
                    reader.Dispose();
                }
                else
                {
                    StreamReader reader = new StreamReader(stream, encoding);
                    pageData = reader.ReadToEnd();
                    strWebData = pageData;
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch
            {
                // A body that fails to read or unzip still releases its connection.
                if (httpResponse != null)
                    httpResponse.Close();
                // Clearing the shared copy stops it from still showing an earlier page after this
                // one failed.
                strWebData = "";
                return "";
            }
            return pageData;
        }
        #endregion
        #region 获取搜索结果总数
        /// <summary>
        /// 获取搜索结果总数
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private long GetResultNum(string sourceCode, string pattern)
        {
            // Reads the named group resultNum, drops commas, and turns a trailing 万 (ten thousand)
            // or 亿 (hundred million) into zeros before parsing. Some traces: "1,230万" becomes
            // "12300000", and "3亿" becomes "300000000". "1亿2000万" first becomes "1亿20000000", the
            // leftover 亿 is then removed, and "120000000" is parsed.
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            try
            {
                string resultNum = reg.Match(sourceCode).Groups["resultNum"].Value.Replace(",", "").Trim();
                //缺点：数据量很大的时候，搜索结果总数出现亿级显示，如“约29亿”，返回值会为0 
                //辅助方法，“亿/万”级替换0
                if (resultNum.EndsWith("万")) resultNum = resultNum.Replace("万", "0000");
                if (resultNum.EndsWith("亿")) resultNum = resultNum.Replace("亿", "00000000");

                // Only a unit at the very end was turned into zeros above. Any unit left in the
                // middle is deleted here, which is what makes the mixed "1亿2000万" trace come out
                // at 120000000.
                resultNum = resultNum.Replace("亿", "");
                resultNum = resultNum.Replace("万", "");
                // long.Parse rejects a fraction such as "1.5亿", which becomes "1.500000000". It
                // also rejects an empty group from a pattern that did not match, and it rejects
                // inner spaces. Each of these falls through to the catch.
                return long.Parse(resultNum);

            }
            catch
            {
                try
                {
                    // The retry parses the raw group with no unit handling. If that fails as well,
                    // the method returns 0, so 0 stands both for a page that reports no count and
                    // for a count that could not be read.
                    return long.Parse(reg.Match(sourceCode).Groups["resultNum"].Value.Replace(",", "").Trim());
                }
                catch
                {
                    return 0;
                }
            }
        }
        #endregion
        #region 获取搜索新浪微博转发/评论数
        /// <summary>
        ///获取搜索新浪微博转发/评论数
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private long GetSinaNum(string sourceCode, string pattern)
        {

            // Reads capture group 1 by number rather than by name. With no match or non-digit
            // text, long.Parse throws, and unlike GetResultNum nothing here catches it.
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            return long.Parse(reg.Match(sourceCode).Groups[1].Value.Trim());



        }
        #endregion
        #region 解析搜索结果条目——年月日
        /// <summary>
        /// 解析搜索结果条目——年月日
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntryTime(string sourceCode, string pattern)
        {
            // Uses the whole first match rather than a named group, passing it through
            // Util.FilterHTMLTag and Trim before parsing. Text that Convert.ToDateTime accepts,
            // such as a yyyy-m-d string, is rewritten by DateTime.ToString in the current culture.
            // Text it rejects, such as "5分钟前", is returned unchanged.
            string timeAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                timeAbstract = "";
            else
                timeAbstract = Util.FilterHTMLTag(matches[0].Value).Trim();
            try
            {
                timeAbstract = Convert.ToDateTime(timeAbstract).ToString();
            }
            catch { }
            return timeAbstract;
        }
        #endregion
        #region 解析搜索结果条目——链接
        /// <summary>
        /// 解析搜索结果条目——链接
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntryLink(string sourceCode, string pattern)
        {
            // The link is returned trimmed but, unlike the other field readers, without
            // Util.FilterHTMLTag. Only the first match in the entry counts, and no match gives "".
            string linkAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                linkAbstract = "";
            else
                linkAbstract = matches[0].Groups["link"].Value.Trim();
            return linkAbstract;
        }
        #endregion
        #region 解析搜索结果条目——简述
        /// <summary>
        /// 解析搜索结果条目——简述
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntryAbstract(string sourceCode, string pattern)
        {
            // This reader, like the other field readers, uses only the first match in the entry,
            // filters and trims its named group, and returns "" on no match. If a caller's pattern
            // has no group of that name, Groups returns an unsuccessful group and the result is ""
            // as well.
            string abstractContent = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                abstractContent = "";
            else
                abstractContent = Util.FilterHTMLTag(matches[0].Groups["abstract"].Value).Trim();
            return abstractContent;
        }
        #endregion
        #region 解析搜索结果条目——标题
        /// <summary>
        /// 解析搜索结果条目——标题
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntryTitle(string sourceCode, string pattern)
        {
            // Every handler calls this with its own title pattern. The title is whatever the group
            // captured, after tag filtering, so its text depends entirely on that pattern's
            // boundaries.
            string titleAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                titleAbstract = "";
            else
                titleAbstract = Util.FilterHTMLTag(matches[0].Groups["title"].Value).Trim();
            return titleAbstract;
        }
        #endregion
        #region 解析搜索结果条目——转发数
        /// <summary>
        /// 解析搜索结果条目——转发数
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntrySameNum(string sourceCode, string pattern)
        {
            // The count comes back as text and is never parsed, so the news handler stores it
            // exactly as found.
            string sameNumAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                sameNumAbstract = "";
            else
                sameNumAbstract = Util.FilterHTMLTag(matches[0].Groups["sameNum"].Value).Trim();
            return sameNumAbstract;
        }
        #endregion
        #region 解析搜索结果条目——来源
        /// <summary>
        /// 解析搜索结果条目——来源
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntrySource(string sourceCode, string pattern)
        {
            string sourceAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                sourceAbstract = "";
            else
                sourceAbstract = Util.FilterHTMLTag(matches[0].Groups["source"].Value).Trim();

            return sourceAbstract;
        }
        #endregion
        #region 解析搜索结果条目——作者
        /// <summary>
        /// 解析搜索结果条目——作者
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntryAuthor(string sourceCode, string pattern)
        {
            string authorAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                authorAbstract = "";
            else
                authorAbstract = Util.FilterHTMLTag(matches[0].Groups["author"].Value).Trim();
            return authorAbstract;
        }
        #endregion
        #region 解析搜索结果条目——浏览数
        /// <summary>
        /// 解析搜索结果条目——浏览数
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntryBrowseNum(string sourceCode, string pattern)
        {
            string browseNumAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                browseNumAbstract = "";
            else
                browseNumAbstract = Util.FilterHTMLTag(matches[0].Groups["browseNum"].Value).Trim();
            return browseNumAbstract;
        }
        #endregion
        #region 解析搜索结果条目——回复数
        /// <summary>
        /// 解析搜索结果条目——回复数
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private string GetEntryReplyNum(string sourceCode, string pattern)
        {
            string replyNumAbstract = "";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            if (matches.Count == 0)
                replyNumAbstract = "";
            else
                replyNumAbstract = Util.FilterHTMLTag(matches[0].Groups["replyNum"].Value).Trim();
            return replyNumAbstract;
        }
        #endregion
        #region 解析搜索结果条目——新浪微博正则表达式转化
        private string AddLink(string str)
        {
            if (str.Contains("http://sinaurl.cn/"))
            {
                string pattern = @"http://(\S+)/(\S.*?)\b";
                MatchCollection matches = Regex.Matches(str, pattern,
                                          RegexOptions.IgnoreCase);
                // Each match is wrapped at its own place, last first, so the earlier indexes stay valid.
                for (int j = matches.Count - 1; j >= 0; j--)
                {
                    Match match = matches[j];
                    // Concatenating the Match calls its ToString, which inserts the matched text
                    // both as the href and as the visible label.
                    string anchor = "<a href=" + '"' + match + '"' + "target=" + '"' + "_blank" + '"' + ">" + match + "</a>";
                    str = str.Remove(match.Index, match.Length).Insert(match.Index, anchor);
                }
            }
            return str;
        }

        #endregion
        #region 获取正则表达式每个结果条目部分：专为百度，搜狗，雅虎设置
        /// <summary>
        /// 获取正则表达式每个结果条目部分
        /// </summary>
        /// <param name="sourceCode">网页源代码</param>
        /// <param name="pattern">正则表达式</param>
        /// <returns></returns>
        private List<string> GetEachEntry(string sourceCode,string pattern)
        {
            // Returns the entry group of every match in document order. A pattern without a group
            // named entry yields one "" per match, and no match yields an empty list.
            List<string> list = new List<string>();
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(sourceCode);
            foreach (Match match in matches)
            {
                list.Add(match.Groups["entry"].Value);
            }
            return list;
        }
        #endregion

        #region 获取Bing搜索结果
        private void GetBingResultPage()
        {
            // first is a 1-based result offset. The loop sends first=1, 11, 21 and so on while
            // page is at most pageNum*10, so pageNum 2 makes two requests: first=1 and first=11.
            // All bodies are concatenated before parsing.
            string url = "http://cn.bing.com/search?q=" + keyword_utf8;
            string pageSource = "";
            for (int page = 1; page <= pageNum * 10; page += 10)
            {
                pageSource += GetHttpPageSourceCode(url + "&first=" + page.ToString(), "utf-8");
            }


            // GetResultNum takes the first match in the combined text, which is the count printed
            // on the first page that fetched successfully.
            long totalNum = GetResultNum(pageSource, ">(?<resultNum>[\\d ,]+?)\\s条结果");
            // Without RegexOptions.Singleline, . stops at line breaks, so only entries written on
            // one line are matched. The same applies to every pattern here that has no (?s) or
            // [\r\n] alternative.
            List<string> list = new List<string>(GetEachEntry(pageSource, "<li\\sclass=\\x22[\\w _]*\\x22><div(?<entry>.*?)</div></li>"));
            // A new SearchEngineResult replaces whatever this source held, and the loop below adds
            // entries to its ResultEntryList.
            metaSearchResult.BingSearchEngineResult = new SearchEngineResult(pageSource, totalNum);
            for (int i = 0; i < list.Count; i++)
            {
                //关注必应的时间，但必应应该不支持
                string sourceTime = "";
                string theTitle = GetEntryTitle(list[i], "<h3>(?<title>.*?)</a></h3>");
                // The text between href= and target= keeps its quotes. Trim removes the space
                // before target, and Replace then strips the quotes, so the stored link is bare.
                string theLink = GetEntryLink(list[i], "<h3><a href=(?<link>.*?)target=").Replace("\"", "");
                string theAbstract = GetEntryAbstract(list[i], "</div><p>(?<abstract>.*?)</p>\\s</div>");

                string theFileSize = "";
                string sourceFrom = "必应网页";
                string theAuthorUrl = "";
                string theAuthor = "";
                string theBrowseNum = "";
                string theReplyNum = "";

                // An entry missing its title, link or abstract is skipped rather than stored with
                // blanks.
                if (theTitle == "" || theLink == "" || theAbstract == "")
                    continue;
                metaSearchResult.BingSearchEngineResult.ResultEntryList.Add(
                    new SearchResultEntry(sourceTime,
                                          theTitle,
                                          theLink,
                                          theAbstract,
                                          theFileSize,
                                          sourceFrom,
                                          theAuthorUrl,
                                          theAuthor,
                                          theBrowseNum,
                                          theReplyNum));
            }
        }
        #endregion
        #region 获取搜狗搜索结果
        private void GetSogouResultPage()
        {
            // Each page that yields entries while fewer than 105 have been collected raises the
            // loop bound by one through morePages.
            // Paging therefore continues until a page is empty or 105 entries are reached, beyond
            // the pageNum requested.
            int morePages = 0;
            string pageSource = "";
            List<string> lists = new List<string>();
            // The query carries the GB2312-encoded keyword, while the pages are decoded as UTF-8.
            // num=100 asks for up to a hundred results per page.
            string url = "http://www.sogou.com/web?&num=100&query=" + keyword_gbk;
            // The bound pageNum + morePages is re-read on every pass. With pageNum 1 and 100
            // entries per page, page 1 leaves 100, which is below 105, so the bound rises to 2.
            // Page 2 lifts the total to 200, and the loop ends after it.
            for (int i = 0; i < pageNum + morePages; i++)
            {
                // pageSource is overwritten on each pass rather than appended. No
                // SearchEngineResult or total is set for this source, and the entries go into the
                // list that metaSearchResult already holds.
                pageSource = GetHttpPageSourceCode(url + "&page=" + (i + 1).ToString(), "utf-8");

                // (?is) makes the pattern ignore case and lets . cross line breaks, so one entry
                // may span several lines.
                List<string> list = new List<string>(GetEachEntry(pageSource, "(?is)(<h3 class=\\x22pt\\x22>(?<entry>.*?)</cite>)"));

                for (int j = 0; j < list.Count; j++)
                {
                    lists.Add(list[j]);
                }
                if (lists.Count < 105 && list.Count > 0)
                {
                    morePages++;
                }
            }
            for (int i = 0; i < lists.Count; i++)
            {
                // Any yyyy-m-d text anywhere in the entry is taken as its date.
                string sourceTime = GetEntryTime(lists[i], @"\d{4}-\d+-\d+");
                string theTitle = GetEntryTitle(lists[i], "-->(?<title>.*?)</a>");
                string theLink = GetEntryLink(lists[i], "href=\\x22(?<link>.*?)\\x22");
                // The summary id must end in one or two digits before the closing quote. An id
                // with three or more digits does not match, which leaves the abstract empty.
                string theAbstract = GetEntryAbstract(lists[i], "(?is)<div class=\\x22ft\\x22 id=\\x22cacheresult_summary_(\\d|\\d{2})\\x22>(?<abstract>.*?)</div>");
                string theFileSize = "";
                string sourceFrom = "搜狗网页";
                string theAuthorUrl = "";
                string theAuthor = "";
                string theBrowseNum = "";
                string theReplyNum = "";

                // Unlike the Bing and Yahoo handlers, this one keeps entries whose title, link or
                // abstract is blank.
                metaSearchResult.SogouSearchEngineResult.ResultEntryList.Add(
                    new SearchResultEntry(sourceTime,
                                          theTitle,
                                          theLink,
                                          theAbstract,
                                          theFileSize,
                                          sourceFrom,
                                          theAuthorUrl,
                                          theAuthor,
                                          theBrowseNum,
                                          theReplyNum));
            }
        }
        #endregion
        #region 获取Yahoo搜索结果
        private void GetYahooResultPage()
        {
            string url = "http://one.cn.yahoo.com/s?p=" + keyword_utf8;
            // The first request has no page parameter, and pages 2 to pageNum follow. pageNum 1
            // therefore makes a single request, and pageNum 3 makes three.
            string pageSource = GetHttpPageSourceCode(url, "utf-8");
            for (int page = 2; page <= pageNum; page++)
            {
                pageSource += GetHttpPageSourceCode(url + "&page=" + page.ToString(), "utf-8");
            }
            long totalNum = GetResultNum(pageSource, "找到相关网页约(?<resultNum>[\\d ,]*?)条");
            // (?:.|[\r\n]) lets one record span line breaks even though Singleline is not set.
            List<string> list = new List<string>(GetEachEntry(pageSource, "<li class=\\x22record\\x22>(?<entry>(?:.|[\\r\\n])*?)</span></li>"));
            metaSearchResult.YahooSearchEngineResult = new SearchEngineResult(pageSource, totalNum);
            for (int i = 0; i < list.Count; i++)
            {
                // The lazy title group has nothing before it, so it runs from the start of the
                // entry to the first </a></h3>. Everything in between goes through
                // Util.FilterHTMLTag.
                string theTitle = GetEntryTitle(list[i], "(?<title>.*?)</a></h3>");
                string sourceTime = GetEntryTime(list[i], "(\\d{4})-(\\d{2}|\\d)-(\\d{2}|\\d)");
                string theLink = GetEntryLink(list[i], "href=\\x22(?<link>.*?)\\x22");
                string theAbstract = GetEntryAbstract(list[i],
                          "<div class=\\x22desc\\x22 style=\\x22word-wrap:break-word;word-break:break-all;\\x22>(?<abstract>.*?)</div>");
                string theFileSize = "";
                string sourceFrom = "雅虎网页";
                string theAuthorUrl = "";
                string theAuthor = "";
                string theBrowseNum = "";
                string theReplyNum = "";

                if (theTitle == "" || theLink == "" || theAbstract == "")//标题，链接，简述三个为空则为无效结果
                    continue;
                metaSearchResult.YahooSearchEngineResult.ResultEntryList.Add(
                    new SearchResultEntry(
                    sourceTime,
                    theTitle,
                    theLink,
                    theAbstract,
                    theFileSize,
                    sourceFrom,
                    theAuthorUrl,
                    theAuthor,
                    theBrowseNum,
                    theReplyNum));
            }
        }
        #endregion
        #region 获取百度搜索结果
        private void GetBaiduResultPage()
        {
            // rn=100 with pn stepping by 100 gives pn=0, 100, 200 and so on for pageNum pages. The
            // "auto" code type takes the encoding from the response header.
            string url = "http://www.baidu.com/s?rn=100&wd=" + keyword_gbk;
            string pageSource = "";
            for (int page = 0; page < pageNum; page++)
            {
                pageSource += GetHttpPageSourceCode(url + "&pn=" + (page * 100).ToString(), "auto");
            }
            long totalNum = GetResultNum(pageSource, "百度为您找到相关结果约(?<resultNum>.*?)个");
            List<string> list = new List<string>(GetEachEntry(pageSource,
                "<table\\scellpadding=\\x220\\x22\\scellspacing=\\x220\\x22\\sclass=\\x22result\\x22(?<entry>.*?)</span></font><br></td></tr></table>"));
            metaSearchResult.BaiduSearchEngineResult = new SearchEngineResult(pageSource, totalNum);
            for (int i = 0; i < list.Count; i++)
            {
                string sourceTime = GetEntryTime(list[i], "(\\d{4})-(\\d{2}|\\d)-(\\d{2}|\\d)");
                string theTitle = GetEntryTitle(list[i], "target=\\x22_blank\\x22\\s>(?<title>.*?)</a>");
                // The link is the text inside the span with class g, up to the first whitespace,
                // passed through Util.FilterHTMLTag. It is display text rather than an href
                // attribute.
                string theLink = Util.FilterHTMLTag(GetEntryLink(list[i], "<span\\sclass=\\x22g\\x22>\\s*(?<link>.*?)\\s"));
                string theAbstract = GetEntryAbstract(list[i], "<font\\s*size=-1>(?<abstract>.*?)</font>");
                string theFileSize = "";
                string sourceFrom = "百度网页";
                string theAuthorUrl = "";
                string theAuthor = "";
                string theBrowseNum = "";
                string theReplyNum = "";

                // Entries are stored even when some fields came back blank.
                metaSearchResult.BaiduSearchEngineResult.ResultEntryList.Add(
                    new SearchResultEntry(
                    sourceTime,
                    theTitle,
                    theLink,
                    theAbstract,
                    theFileSize,
                    sourceFrom,
                    theAuthorUrl,
                    theAuthor,
                    theBrowseNum,
                    theReplyNum));
            }
        }
        #endregion
        #region 获取百度新闻搜索结果
        private void GetBaiduNewsResultPage()
        {
            string url = "http://news.baidu.com/ns?&rn=100&cl=2&word=" + keyword_gbk;
            string pageSource = "";
            for (int page = 0; page < pageNum; page++)
            {
                // Pages are decoded as gb2312 whatever the header says, and then concatenated.
                pageSource += GetHttpPageSourceCode(url + "&pn=" + (page * 100).ToString(), "gb2312");
            }
            long totalNum = GetResultNum(pageSource, "找到相关新闻约(?<resultNum>.*?)篇");
            List<string> list = new List<string>(GetEachEntry(pageSource, "(?is)<table cellspacing=0 cellpadding=2>(?<entry>.*?)</td></tr></table><br>"));
            metaSearchResult.BaiduNewsResult = new SearchEngineResult(pageSource, totalNum);
            for (int i = 0; i < list.Count; i++)
            {
                string theAuthor = "";

                string sourceTime = GetEntryTime(list[i], "\\d{4}-\\d{1,2}-\\d{1,2}\\s\\d{1,2}:\\d{1,2}:\\d{1,2}");
                string theTitle = GetEntryTitle(list[i], "(<font color=\\x22#C60A00\\x22>|<span><b>)(?<title>.*?)</b></span></a>");
                // The two alternatives differ only in a space or a line break between <a and href.
                // .NET lets both share the group name link, and the value comes from whichever
                // alternative matched.
                string theLink = GetEntryLink(list[i], "<a href=\\x22(?<link>.*?)\\x22\\s|<a\\nhref=\\x22(?<link>.*?)\\x22\\s");
                string theAbstract = GetEntryAbstract(list[i], "(?is)<font size=-1>(?<abstract>.*?)</font>\\s");
                // Only a digit run directly followed by the same-news text is taken, and it is
                // kept as a string.
                string theSameNum = GetEntrySameNum(list[i], "<font color=\\x22#7a77c8\\x22>(?<sameNum>\\d+)条相同新闻<");
                string sourceFrom = "百度新闻";
                // The optional lazy group stops at the first whitespace, so an outlet name
                // containing a space keeps only its first word.
                string theSource = GetEntrySource(list[i], "(?is)<font color=#666666> <nobr>(?<source>.*?)?\\s");
                string theBrowseNum = "";
                string theReplyNum = "";

                // The same-news count fills the fifth position, which the other sites leave empty,
                // and the parsed outlet the seventh.
                metaSearchResult.BaiduNewsResult.ResultEntryList.Add(
                    new SearchResultEntry(sourceTime,
                                          theTitle,
                                          theLink,
                                          theAbstract,
                                          theSameNum,
                                          sourceFrom,
                                          theSource,
                                          theAuthor,
                                          theBrowseNum,
                                          theReplyNum));
            }
        }
        #endregion
        #region 获取奇虎论坛搜索结果
        private void GetQihuForumResultPage()
        {
            string pageSource = "";
            List<string> lists = new List<string>();
            string url = "http://www.qihoo.com/wenda.php?kw=" + keyword_gbk;
            // With pagenum at its initial 1, pageNum 2 fetches pages 1, 2 and 3. Every page's
            // entries are collected into lists before any of them is parsed.
            for (int i = 0; i < pageNum + pagenum; i++)
            {
                pageSource = GetHttpPageSourceCode(url + "&do=search&src=bbs_search&area=2&src=bbs&page=" + (i + 1).ToString(), "gb2312");

                // <dl> blocks may span line breaks through (?:.|[\r\n]). pageSource is overwritten
                // on each pass, so only the entries list keeps earlier pages.
                List<string> list = new List<string>(GetEachEntry(pageSource,
                    "<dl>(?<entry>(?:.|[\\r\\n])*?)</dl>"));


                for (int j = 0; j < list.Count; j++)
                {
                    lists.Add(list[j]);
                }

            }
            for (int i = 0; i < lists.Count; i++)
            {
                string theFileSize = "";
                // The greedy .* runs from the first <span> to the last </span> on the same line.
                // The whole match then goes through GetEntryTime's filtering and date attempt.
                string sourceTime = GetEntryTime(lists[i], "<span>.*</span>");
                string theTitle = GetEntryTitle(lists[i], "\\x22>(?<title>.*?)</a><span>");
                string theLink = GetEntryLink(lists[i], "state=\\x22\\d*\\x22\\shref=\\x22(?<link>.*?)\\x22>");
                string theAbstract = GetEntryAbstract(lists[i],
                    "<dd\\sclass=\\x22content\\x22>(?<abstract>.*?)</dd>");
                string sourceFrom = "奇虎论坛";
                string theAuthor = GetEntryAuthor(lists[i], "作者：(?<author>.*?)&nbsp");
                // The lazy .+? and \D+ skip to the first digit run after 浏览, so intervening text
                // and tags are passed over.
                string theBrowseNum = GetEntryBrowseNum(lists[i], ".+?浏览\\D+(?<browseNum>\\d+)");
                string theReplyNum = GetEntryReplyNum(lists[i], "nbsp;\\s回复:(?<replyNum>\\d+)");
                string theSource = GetEntrySource(lists[i], ".+?来源[^>]+>(?<source>[^<]+)");

                // theSource fills the seventh position. No SearchEngineResult or total is set for
                // this source, so entries go into the list already held.
                metaSearchResult.QihuForumResult.ResultEntryList.Add(
                    new SearchResultEntry(
                    sourceTime,
                    theTitle,
                    theLink,
                    theAbstract,
                    theFileSize,
                    sourceFrom,
                    theSource,
                    theAuthor,
                    theBrowseNum,
                    theReplyNum));
            }
        }
        #endregion getQihuForumResultPage
        #region 获取谷歌搜索结果
        private void GetGoogleResultPage()
        {
          
            // num=100, with start stepping by 100, gives start=0, 100 and so on for pageNum pages,
            // decoded by the "auto" code type.
            string url = "http://www.google.com.hk/search?q=" + keyword_utf8 + "&num=100";
           
            string pageSource = "";
            for (int page = 0; page < pageNum; page++)
            {
                pageSource += GetHttpPageSourceCode(url + "&start=" + (page * 100).ToString(), "auto");
             
            }
            long simplifiedTotalNum = GetResultNum(pageSource, "找到约(?<resultNum>.*?)条结果");
            // The text is searched for both a simplified and a traditional Chinese count. When
            // both parse to non-zero values, the traditional one wins because it is checked
            // second. When neither parses, the total stays 0.
            long traditionalTotalNum = GetResultNum(pageSource, "約有(?<resultNum>.*?)項結果");
            long totalNum = 0;
            if (simplifiedTotalNum != 0)
            {
                totalNum = simplifiedTotalNum;
            }
            if (traditionalTotalNum != 0)
            {
                totalNum = traditionalTotalNum;
            }
          
            // Each entry runs from an h3 with class r to the end of its list item, on a single
            // line.
            List<string> list = new List<string>(GetEachEntry(pageSource, "<h3\\sclass=\\x22r\\x22>(?<entry>.*?)<br></div></li>"));
           
            metaSearchResult.GoogleSearchEngineResult = new SearchEngineResult(pageSource, totalNum);
            
            for (int i = 0; i < list.Count; i++)
            {
                string sourceTime = "";
                string theFileSize = "";
                string sourceFrom = "谷歌网页";
                string theAuthorUrl = "";
                string theAuthor = "";
                string theBrowseNum = "";
                string theReplyNum = "";
                string theTitle = GetEntryTitle(list[i], "target=\\x22_blank\\x22>(?<title>.*?)</a></h3>");
                // Result links are wrapped in a redirect. The target is taken from the q=
                // parameter up to the next "&amp" and is not URL-decoded.
                string theLink = GetEntryLink(list[i], "href=\\x22/url\\?q=(?<link>.*?)&amp");
                string theAbstract = GetEntryAbstract(list[i], "<span\\sclass=\\x22st\\x22>(?<abstract>.*?)</span>");
                // Entries are stored without checking for blank fields.
                metaSearchResult.GoogleSearchEngineResult.ResultEntryList.Add(
                    new SearchResultEntry(sourceTime,
                                          theTitle,
                                          theLink,
                                          theAbstract,
                                          theFileSize,
                                          sourceFrom,
                                          theAuthorUrl,
                                          theAuthor,
                                          theBrowseNum,
                                          theReplyNum));
            }
        }
        #endregion
        #region 获取新浪微博搜索结果
        public void GetsinaMicroBlogResultPage()
        {
            // No request is made here; entries come from the static sinaWebcode, which must be
            // filled first. The uppercase tag names in the patterns also match lowercase markup,
            // because every helper uses IgnoreCase. If the text holds no matching blocks, nothing
            // is added.
            List<string> list = new List<string>(GetEachEntry(sinaWebcode,
                "(?is)<DIV class=head_pic>(?<entry>.*?)<DIV class=rt>"));
          
            for (int i = 0; i < list.Count; i++)
            {
               string theFileSize = "";

                string theSource = GetEntrySource(list[i], @"(target=\x22_blank\x22>(?<source>.*?)</a></cite></div>)|(来自</strong>(?<source>.*?)</div>)");
                // GetEntryTime returns the whole match after Util.FilterHTMLTag, so the checks
                // below test that filtered text, not the raw markup.
                string sourceTime = GetEntryTime(list[i], "<STRONG>(?<time>.*?)</STRONG></A></CITE>");
                // Relative times are turned into absolute ones. "今天 10:30" becomes today's short
                // date string followed by " 10:30".
                if (sourceTime.StartsWith("今天"))
                {
                    sourceTime = sourceTime.Replace("今天", DateTime.Today.ToShortDateString());
                }
                else if (sourceTime.EndsWith("分钟前"))
                {
                    // Cutting the three-character suffix leaves the number, so "5分钟前" gives 5 and
                    // a time five minutes before now. A prefix that is not a plain integer makes
                    // Convert.ToInt32 throw, and this method has no catch.
                    string minutestr = sourceTime.Substring(0, sourceTime.Length - 3);
                    int minute = Convert.ToInt32(minutestr);
                    TimeSpan timespan = new TimeSpan(0,0,minute,0);
                    sourceTime = DateTime.Now.Subtract(timespan).ToString();
                }
                else if (sourceTime.EndsWith("秒前"))
                {
                    // The seconds case works the same way with a two-character suffix: "30秒前"
                    // gives now minus 30 seconds.
                    string secondstr = sourceTime.Substring(0, sourceTime.Length - 2);
                    int second = Convert.ToInt32(secondstr);
                    TimeSpan timespan = new TimeSpan(0, 0, 0, second);
                    sourceTime = DateTime.Now.Subtract(timespan).ToString();
                }
                else
                {
                    sourceTime = GetEntryTime(list[i], "<STRONG>(?<time>.*?)</STRONG></A></CITE>");
                }
              
                // The post text sits between "</a>：" (with a full-width colon) and </p>. AddLink
                // then turns any links in it into anchors.
                string theTitle = GetEntryTitle(list[i], "</a>：(?<title>.*?)</p>");
                theTitle = AddLink(theTitle);
                // The quoted-post abstract is the text after a link to a ten-digit profile path,
                // up to the source span. When that text is absent, the entry keeps an empty
                // abstract and the author linking below is skipped.
                string thesimpleAbstract = GetEntryAbstract(list[i], @"<A href=\x22http://t.sina.com.cn/\d{10}\x22>(?<abstract>.*?) <SPAN class=\x22source_att MIB_linkbl\x22>");
                if (thesimpleAbstract != "")
                {
                    thesimpleAbstract = AddLink(thesimpleAbstract);
                   // The first ten-digit profile link anywhere in the entry becomes the target of
                   // the quoted author's anchor.
                   string theReplyAbstractLink = GetEntryLink(list[i], @"(?<link>http://t.sina.com.cn/\d{10})");
                   // quotedAuthor is the "@name" that comes before the full-width colon in the
                   // quoted text. It is linked to the quoted author's page.
                   string quotedAuthor = GetEntryAuthor(thesimpleAbstract, "(?<author>@.*?)：");
                   // The Replace below swaps every occurrence of quotedAuthor in the abstract, not
                   // only the leading one.
                   string anchor = "<a href=" + '"' + theReplyAbstractLink + '"' + "target=" + '"' + "_blank" + '"' + ">" + quotedAuthor + "</a>";
                   
                   // Without a "@...：" prefix quotedAuthor is "" and the abstract stays as it is.
                   if (quotedAuthor != "")
                       thesimpleAbstract = thesimpleAbstract.Replace(quotedAuthor, anchor);
                }
                // The author is taken as written between "<IMG title=" and " dynamic-", then
                // filtered and trimmed.
                string theAuthor = GetEntryAuthor(list[i], @"<IMG title=(?<author>.*?) dynamic-");
                // The match starts at the earliest double quote on a line from which "><IMG title"
                // can be reached. Anything between that quote and the image tag becomes part of
                // the link.
                string theLink = GetEntryLink(list[i], "\\x22(?<link>.*?)\\x22><IMG title");
               
                string sinaFrom = "新浪微博";
                // (?:<[^>]*>)* skips tags between the label and the parenthesised number, so only
                // the digits inside (n) are kept.
                string theBrowseNum = GetEntryBrowseNum(list[i], "(?s)原文转发(?:<[^>]*>)*\\((?<browseNum>\\d+)\\).*?");
                string theReplyNum = GetEntryReplyNum(list[i], "原文评论(?:<[^>]*>)*\\((?<replyNum>\\d+)\\)");

                // The repost count fills the browse position, the comment count fills the reply
                // position, and theSource fills the seventh.
                metaSearchResult.SinaMicroBlogResult.ResultEntryList.Add(
                    new SearchResultEntry(sourceTime,
                                          theTitle,
                                          theLink,
                                          thesimpleAbstract,
                                          theFileSize,
                                          sinaFrom,
                                          theSource,
                                          theAuthor,
                                          theBrowseNum,
                                          theReplyNum));
            }
        }
        #endregion
        #region 获取百度博客搜索结果
        public void GetBaiduBlogResultPage()
        {
            // The loop requests pn=00, 10, 20 and so on, one request per page.
            string url = "http://blogsearch.baidu.com/s?&rn=100&tn=baidublog&pba=1%7C2%7C4%7C8&sst=0&blc=1&wd=" + keyword_gbk;
            string pageSource = "";
            for (int page = 0; page < pageNum; page++)
            {
                // Pages are decoded as gb2312 and concatenated before the count and entries are
                // read.
                pageSource += GetHttpPageSourceCode(url + "&pn=" + page.ToString() + "0", "gb2312");
            }
            // The same count pattern is used by the Youdao and Soso handlers.
            long totalNum = GetResultNum(pageSource, "网页约?(?<resultNum>.*?)篇");
            List<string> list = new List<string>(GetEachEntry(pageSource,
                "(?is)<li class=\\x22d\\x22 (?<entry>.*?)</li>"));
            metaSearchResult.BaiduBlogResult = new SearchEngineResult(pageSource, totalNum);
            for (int i = 0; i < list.Count; i++)
            {
                string theFileSize = "";
                // The date must be followed by a time of day, so a bare date in a blog entry does
                // not match.
                string sourceTime = GetEntryTime(list[i],
                    "(\\d{4})-(\\d|\\d{2})-(\\d|\\d{2})\\s(\\d|\\d{2}):(\\d{2})");
                string theTitle = GetEntryTitle(list[i], "target=\\x22_blank\\x22>(?<title>.*?)</a> <span>");
                string theLink = GetEntryLink(list[i], "<a href=\\x22(?<link>.*?)\\x22\\s|<a\\nhref=\\x22(?<link>.*?)\\x22\\s");
                // The abstract ends at </dd> or at the first <a href=, whichever comes first.
                // (?is) lets it span lines.
                string theAbstract = GetEntryAbstract(list[i], "(?is)\\s+<dd>(?<abstract>.*?)(</dd>|<a href=)");
                string sourceFrom = "百度博客";
                string theAuthorUrl = "";
                string theAuthor = "";
                
                string theBrowseNum = "";
                string theReplyNum = "";

                metaSearchResult.BaiduBlogResult.ResultEntryList.Add(
                    new SearchResultEntry(
                    sourceTime,
                    theTitle,
                    theLink,
                    theAbstract,
                    theFileSize,
                    sourceFrom,
                    theAuthorUrl,
                    theAuthor,
                    theBrowseNum,
                    theReplyNum));
            }
        }

        #endregion
        #region 获取有道搜索结果
        public void GetYoudaoResultPage()
        {
            string url = "http://www.youdao.com/search?q=" + keyword_utf8;
            string pageSource = "";
            // pageNum is not read here. Eleven requests are made, with start=00, 10 and so on up
            // to 100, and their bodies are concatenated.
            for (int page = 0; page < 11; page++)
            {
                pageSource += GetHttpPageSourceCode(url + "&start=" + page.ToString() + "0", "utf-8");
            }
            long totalNum = GetResultNum(pageSource, "网页约?(?<resultNum>.*?)篇");
            List<string> list = new List<string>(GetEachEntry(pageSource,
                "(?is)<h3>(?<entry>.*?)</a></span>"));
            metaSearchResult.YoudaoSearchEngineResult = new SearchEngineResult(pageSource, totalNum);
            for (int i = 0; i < list.Count; i++)
            {
                string sourceTime = GetEntryTime(list[i],
                    @"(\d{4})-(\d|\d{2})-(\d|\d{2})(\s*?)</span>");
                string theTitle = GetEntryTitle(list[i], "<span class=\\x22hl\\x22>(?<title>.*?)</span></a>");
                string theLink = GetEntryLink(list[i], "<a href=\\x22(?<link>.*?)\\x22\\s|<a\\nhref=\\x22(?<link>.*?)\\x22\\s");
                // The abstract group is optional and begins with a greedy .*, so it runs to the
                // last </p></div> on the line.
                string theAbstract = GetEntryAbstract(list[i], "<span class=\\x22hl\\x22>(?<abstract>.*.*?)?</p></div>");
                // The lazy group stops at the first whitespace after the nobr tag, so only the
                // first word of the source is kept.
                string theSource = GetEntrySource(list[i], "<font color=#6f6f6f>\\s<nobr>(?<source>.*?)?\\s");
                string theFileSize = "";
                string sourceFrom = "有道网页";
                string theAuthor = "";
                string theBrowseNum = "";
                string theReplyNum = "";

                metaSearchResult.YoudaoSearchEngineResult.ResultEntryList.Add(
                    new SearchResultEntry(
                    sourceTime,
                    theTitle,
                    theLink,
                    theAbstract,
                    theFileSize,
                    sourceFrom,
                    theSource,
                    theAuthor,
                    theBrowseNum,
                    theReplyNum));
            }
        }
        #endregion
        #region 获取搜搜搜索结果
        public void GetSousouResultPage()
        {
            string url = "http://www.soso.com/q?w=" + keyword_gbk;
            string pageSource = "";
            // The loop runs once, so a single request for pg=1 is made whatever pageNum is.
            for (int page = 0; page < 1; page++)
            {
                pageSource += GetHttpPageSourceCode(url + "&pg=" + (page + 1).ToString(), "gb2312");
            }
            long totalNum = GetResultNum(pageSource, "网页约?(?<resultNum>.*?)篇");
            List<string> list = new List<string>(GetEachEntry(pageSource,
                 "(?is)<li><h3>(?<entry>.*?)</span></span></div>"));
            metaSearchResult.SousouEngineResult = new SearchEngineResult(pageSource, totalNum);
            for (int i = 0; i < list.Count; i++)
            {
                string sourceTime = GetEntryTime(list[i],
                    "\\d{4}-\\d{2}-\\d{2}");
                string theTitle = GetEntryTitle(list[i], "target=\\x22_blank\\x22>(?<title>.*?)</a></h3>");
                // The link is the quoted value that directly precedes " id=" in an anchor.
                string theLink = GetEntryLink(list[i], "<a href=\\x22(?<link>.*?)\\x22 id=");
                string theAbstract = GetEntryAbstract(list[i], "<p>(?<abstract>.*?)</p>");
                string theFileSize = "";
                string sourceFrom = "搜搜网页";
                string theAuthor = "";
                string theBrowseNum = "";
                string theReplyNum = "";

                // theFileSize is passed in both the fifth and the seventh positions, so both are
                // empty for this source.
                metaSearchResult.SousouEngineResult.ResultEntryList.Add(
                    new SearchResultEntry(
                    sourceTime,
                    theTitle,
                    theLink,
                    theAbstract,
                    theFileSize,
                    sourceFrom,
                    theFileSize,
                    theAuthor,
                    theBrowseNum,
                    theReplyNum));

            }
        }
        #endregion

    }
}
