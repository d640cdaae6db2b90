// A stand-in for the search sites, not the sites themselves: the documents that the stand-in
// searches for every site it answers for.
using System;

namespace SearchSites
{
    public class Doc
    {
        public readonly DateTime Date;
        public readonly string Title;
        public readonly string Link;
        public readonly string Abstract;
        /// <summary>The news outlet, or the forum post's author.</summary>
        public readonly string Author;

        public Doc(string date, string title, string link, string abstractText, string author)
        {
            Date = DateTime.Parse(date);
            Title = title;
            Link = link;
            Abstract = abstractText;
            Author = author;
        }
    }

    public static class Documents
    {
        /// <summary>
        /// Every site in this stub searches only these seven fixed documents in this order, unlike
        /// a real engine, which searches the web and ranks its pages.
        /// </summary>
        public static readonly Doc[] All =
        {
            new Doc("2010-05-03 10:20", "元搜索引擎是什么", "http://www.example.com/meta",
                "元搜索引擎把一个关键词交给多个搜索引擎，再按链接合并结果。", "新华网"),
            new Doc("2010-06-12 08:05", "回复：元搜索引擎是什么", "http://bbs.example.com/thread12",
                "同一个关键词，多个搜索引擎的结果合在一起就是元搜索。", "李四"),
            new Doc("2010-07-01 21:30", "中文分词与搜索", "http://news.example.cn/segment",
                "中文搜索先要把句子切成词，再建立索引。", "人民网"),
            new Doc("2010-07-02 09:15", "中文分词与搜索", "http://www.example.net/segment",
                "句子切成词以后，搜索才能按词查找。", "中新网"),
            new Doc("2010-03-15 16:40", "GB2312 编码", "http://blog.example.cn/gb2312",
                "GB2312 是简体中文的字符编码。", "王五"),
            new Doc("2009-11-20 14:45", "Meta search engines", "http://www.example.org/meta-search",
                "A meta search engine sends one query to many search engines and merges the results.", "Reuters"),
            new Doc("2011-01-08 09:00", "Search result ranking", "http://www.example.org/ranking",
                "How search engines order the pages they find.", "BBC"),
        };
    }
}
