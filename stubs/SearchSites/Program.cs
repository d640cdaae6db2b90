// A stand-in for the search sites, not the sites themselves. The library downloads its result pages
// from www.baidu.com, www.google.com.hk, cn.bing.com, www.youdao.com, www.soso.com, www.sogou.com,
// one.cn.yahoo.com, news.baidu.com, www.qihoo.com and blogsearch.baidu.com; this HTTP proxy on this
// machine answers for all of them. It takes the keyword and page from each site's own query
// parameters, searches the documents in Documents.cs, and writes the page in the markup, wording and
// encoding that the site's patterns in SearchActionObject read.
//
//     dotnet run --project stubs/SearchSites -- 8080
//     http_proxy=http://127.0.0.1:8080 (the setting that points the library at it)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace SearchSites
{
    public static class Program
    {
        class Site
        {
            public string Host;
            /// <summary>The keyword's query parameter: q and p come in UTF-8, the others in GB2312.</summary>
            public string Keyword;
            /// <summary>The paging parameter: pn and start are offsets, first a 1-based offset, page and pg count pages from 1.</summary>
            public string Paging;
            public string PageCode;
            public Func<int, string> Total;
            public Func<Doc, int, string> Entry;
        }

        static string Day(Doc d) { return d.Date.ToString("yyyy-MM-dd"); }

        /// <summary>How often the forum has shown each post, by link.</summary>
        static readonly Dictionary<string, int> views = new Dictionary<string, int>();

        static readonly Site[] Sites =
        {
            new Site { Host = "www.baidu.com", Keyword = "wd", Paging = "pn", PageCode = "gb2312",
                Total = n => $"百度为您找到相关结果约{n}个",
                Entry = (d, i) => $"""<table cellpadding="0" cellspacing="0" class="result" id="{i + 1}"><tr><td class=f><h3 class="t"><a href="{d.Link}" target="_blank" >{d.Title}</a></h3><font size=-1>{d.Abstract}</font><br><font size=-1><span class="g"> {d.Link} {Day(d)} </span></font><br></td></tr></table>""" },
            new Site { Host = "www.google.com.hk", Keyword = "q", Paging = "start", PageCode = "utf-8",
                Total = n => $"找到约 {n} 条结果",
                Entry = (d, i) => $"""<li class="g"><h3 class="r"><a href="/url?q={d.Link}&amp;sa=U" target="_blank">{d.Title}</a></h3><div class="s"><span class="st">{d.Abstract}</span><br></div></li>""" },
            new Site { Host = "cn.bing.com", Keyword = "q", Paging = "first", PageCode = "utf-8",
                Total = n => $"""<span class="sb_count">{n} 条结果</span>""",
                Entry = (d, i) => $"""<li class="sa_wr"><div class="sa_cc"><div class="sb_tlst"><h3><a href="{d.Link}" target="_blank">{d.Title}</a></h3></div><p>{d.Abstract}</p> </div></div></li>""" },
            new Site { Host = "www.youdao.com", Keyword = "q", Paging = "start", PageCode = "utf-8",
                Total = n => $"共找到网页约{n}篇",
                Entry = (d, i) => $"""
                    <h3><a href="{d.Link}" target="_blank"><span class="hl">{d.Title}</span></a></h3>
                    <div><p><span class="hl">{d.Abstract}</span></p></div>
                    <p><font color=#6f6f6f> <nobr>{new Uri(d.Link).Host}</nobr></font> <span>{Day(d)}</span> <span><a href="{d.Link}">快照</a></span></p>
                    """ },
            new Site { Host = "www.soso.com", Keyword = "w", Paging = "pg", PageCode = "gb2312",
                Total = n => $"搜索到网页约{n}篇",
                Entry = (d, i) => $"""<li><h3><a href="{d.Link}" id="r{i + 1}" target="_blank">{d.Title}</a></h3><p>{d.Abstract}</p><div class="url"><cite>{d.Link} {Day(d)}</cite> <span class="kz"><span>快照</span></span></div></li>""" },
            new Site { Host = "www.sogou.com", Keyword = "query", Paging = "page", PageCode = "utf-8",
                Total = n => $"找到约{n}条结果",
                Entry = (d, i) => $"""<h3 class="pt"><a href="{d.Link}" target="_blank"><!--awbg{i}-->{d.Title}</a></h3><div class="ft" id="cacheresult_summary_{i}">{d.Abstract}</div><cite>{d.Link} {Day(d)}</cite>""" },
            new Site { Host = "one.cn.yahoo.com", Keyword = "p", Paging = "page", PageCode = "utf-8",
                Total = n => $"找到相关网页约{n}条",
                Entry = (d, i) => $"""<li class="record"><h3><a href="{d.Link}" target="_blank">{d.Title}</a></h3><div class="desc" style="word-wrap:break-word;word-break:break-all;">{d.Abstract}</div><span class="url">{d.Link} {Day(d)}</span></li>""" },
            new Site { Host = "news.baidu.com", Keyword = "word", Paging = "pn", PageCode = "gb2312",
                Total = n => $"找到相关新闻约{n}篇",
                Entry = (d, i) => $"""<table cellspacing=0 cellpadding=2><tr><td class="text"><a href="{d.Link}" target="_blank"><span><b>{d.Title}</b></span></a><br><font color=#666666> <nobr>{d.Author} {d.Date:yyyy-MM-dd HH:mm:ss}</nobr></font><br><font size=-1>{d.Abstract}</font> {SameNews(d)}</td></tr></table><br>""" },
            new Site { Host = "www.qihoo.com", Keyword = "kw", Paging = "page", PageCode = "gb2312",
                Total = n => $"找到相关帖子{n}篇",
                Entry = (d, i) => $"""<dl><dt><a state="0" href="{d.Link}">{d.Title}</a><span>{d.Date:yyyy-MM-dd HH:mm}</span></dt><dd class="content">{d.Abstract}</dd><dd class="info">作者：{d.Author}&nbsp;&nbsp;浏览:{views[d.Link] = views.GetValueOrDefault(d.Link) + 1}&nbsp; 回复:{Documents.All.Count(o => o.Title == "回复：" + d.Title)}&nbsp;&nbsp;来源:<a href="http://{new Uri(d.Link).Host}/">{new Uri(d.Link).Host}</a></dd></dl>""" },
            new Site { Host = "blogsearch.baidu.com", Keyword = "wd", Paging = "pn", PageCode = "gb2312",
                Total = n => $"找到相关博客网页约{n}篇",
                Entry = (d, i) => $"""<li class="d" id="{i + 1}"><dl><dt><a href="{d.Link}" target="_blank">{d.Title}</a> <span>{d.Date:yyyy-MM-dd HH:mm}</span></dt> <dd>{d.Abstract}</dd> <dd class="f">{d.Author}</dd></dl></li>""" },
        };

        /// <summary>The news site lists one document of each title; the others are its same news.</summary>
        static string SameNews(Doc d)
        {
            int same = Documents.All.Count(o => o.Title == d.Title) - 1;
            return same == 0 ? "" : $"""<font color="#7a77c8">{same}条相同新闻</font>""";
        }

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("search-site stand-in: proxy on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Answers as a proxy on the port, one request at a time, on a background thread.</summary>
        public static HttpListener Start(int port)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                try
                {
                    while (true)
                        Serve(listener.GetContext());
                }
                catch (HttpListenerException)
                {
                    // The listener was stopped.
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        static void Serve(HttpListenerContext context)
        {
            // A host not listed in Sites gets 404 from this stub, whereas a real HTTP proxy would
            // forward the request to that host.
            Site site = Sites.FirstOrDefault(s => s.Host == context.Request.Url.Host);
            if (site == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            string raw = context.Request.RawUrl;
            NameValueCollection query = HttpUtility.ParseQueryString(raw.Substring(raw.IndexOf('?') + 1),
                Encoding.GetEncoding(site.Keyword == "q" || site.Keyword == "p" ? "utf-8" : "gb2312"));
            string keyword = query[site.Keyword] ?? "";
            // Matching is a plain case-insensitive substring test on title and abstract, with no
            // ranking, so matches come back in Documents.All order. A real engine would rank them
            // instead.
            List<Doc> found = Documents.All.Where(d => d.Title.Contains(keyword, StringComparison.OrdinalIgnoreCase)
                || d.Abstract.Contains(keyword, StringComparison.OrdinalIgnoreCase)).ToList();
            // Only the news host collapses documents of equal title to the first one. SameNews
            // turns the others into a count, so two documents titled alike give one entry marked
            // 1.
            if (site.Host == "news.baidu.com")
                found = found.GroupBy(d => d.Title).Select(g => g.First()).ToList();

            int size = int.Parse(query["rn"] ?? query["num"] ?? "10");
            string paging = query[site.Paging];
            // Example with the default size of 10: page=2 or pg=2 gives offset (2-1)*10 = 10;
            // first=1 gives offset 0; pn and start are taken as the offset itself.
            int offset = paging == null ? 0
                : site.Paging == "first" ? int.Parse(paging) - 1
                : site.Paging == "page" || site.Paging == "pg" ? (int.Parse(paging) - 1) * size
                : int.Parse(paging);
            List<Doc> shown = found.Skip(offset).Take(size).ToList();

            // The page is only a bare html and body holding the total in a div and the entry
            // markup. A real results page carries far more than this.
            StringBuilder page = new StringBuilder("<html><body>\n<div>" + site.Total(found.Count) + "</div>\n");
            for (int i = 0; i < shown.Count; i++)
                page.Append(site.Entry(shown[i], i)).Append('\n');
            page.Append("</body></html>");

            byte[] body = Encoding.GetEncoding(site.PageCode).GetBytes(page.ToString());
            context.Response.ContentType = "text/html; charset=" + site.PageCode;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
