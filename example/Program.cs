/*
 * Runs one meta search from the command line. The first argument is the keyword, the second the
 * page number, and the rest are site display names. An optional --sina path has its file text put
 * into the static SearchActionObject.sinaWebcode before the search runs. After
 * GetMetaSearchEngineResult fills MetaSearchResult, it prints the total and entry count of each
 * requested site it recognizes, then every entry of the merged dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MetaSearchEngine;

namespace Example
{
    /// <summary>
    /// 元搜索示例：searches one keyword on the sites named on the command line and prints each
    /// site's total and entries, then the entries merged by link.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            int pageNum;
            // Returns exit code 2 for fewer than two arguments or for a page number that is not an
            // integer. Two arguments alone pass this check and leave the site list empty.
            if (args.Length < 2 || !int.TryParse(args[1], out pageNum))
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <keyword> <pageNum> <site>... [--sina <saved microblog page>]");
                return 2;
            }
            ArrayList al = new ArrayList();
            for (int i = 2; i < args.Length; i++)
            {
                // A trailing --sina with no path after it fails the bound check and is kept as a
                // site name, which matches no key in sites and so prints nothing.
                if (args[i] == "--sina" && i + 1 < args.Length)
                    SearchActionObject.sinaWebcode = File.ReadAllText(args[++i]);
                else
                    al.Add(args[i]);
            }

            SearchActionObject search = new SearchActionObject(args[0], pageNum);
            search.GetMetaSearchEngineResult(al);
            MetaSearchEngineResult result = search.MetaSearchResult;
            Dictionary<string, SearchEngineResult> sites = new Dictionary<string, SearchEngineResult>
            {
                { "百度网页", result.BaiduSearchEngineResult },
                { "谷歌网页", result.GoogleSearchEngineResult },
                { "必应网页", result.BingSearchEngineResult },
                { "有道网页", result.YoudaoSearchEngineResult },
                { "搜搜网页", result.SousouEngineResult },
                { "搜狗网页", result.SogouSearchEngineResult },
                { "雅虎网页", result.YahooSearchEngineResult },
                { "百度新闻", result.BaiduNewsResult },
                { "奇虎论坛", result.QihuForumResult },
                { "新浪微博", result.SinaMicroBlogResult },
                { "百度博客", result.BaiduBlogResult },
            };
            foreach (string site in al)
            {
                // Names not in the map are skipped; the check keeps the indexer from throwing
                // KeyNotFoundException.
                if (sites.ContainsKey(site))
                    Console.WriteLine(site + ": total " + sites[site].ResultCount + ", entries " + sites[site].ResultEntryList.Count);
            }
            Console.WriteLine("merged: " + result.MetaResultDict.Count);
            foreach (SearchResultEntry entry in result.MetaResultDict.Values)
            {
                Console.WriteLine(string.Join(" | ", entry.Kind, entry.Title, entry.Link, entry.Time, entry.Source, entry.Author,
                    entry.SameNum, entry.BrowseNum, entry.ReplyNum, entry.AbstractContent));
            }
            return 0;
        }
    }
}
