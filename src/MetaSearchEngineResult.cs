/*
 * Holds the results of one search keyword across several sources. A MetaSearchEngineResult carries
 * the keyword, a string-keyed dictionary of SearchResultEntry items and one SearchEngineResult per
 * source. Each SearchEngineResult keeps the fetched page text, a hit count and a list of entries.
 * Nothing is searched or parsed here; other code fills these objects through their public setters
 * and lists.
 */
using System.Collections.Generic;

namespace MetaSearchEngine
{
    public class MetaSearchEngineResult
    {
        private string keyword;

        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; }
        }

        /// <summary>
        /// The dictionary uses the default string comparer, so keys match only by exact,
        /// case-sensitive text. Calling Add with a key already present throws, while assigning
        /// through the indexer overwrites the entry.
        /// </summary>
        private Dictionary<string, SearchResultEntry> metaResultDict = new Dictionary<string, SearchResultEntry>();

        public Dictionary<string, SearchResultEntry> MetaResultDict
        {
            get { return metaResultDict; }
            set { metaResultDict = value; }
        }

        /// <summary>
        /// Each per-source field below is created by its initializer, so it reads as an empty
        /// placeholder (page text "-1", count -1, no entries) until code assigns or fills it.
        /// </summary>
        private SearchEngineResult googleSearchEngineResult = new SearchEngineResult();

        public SearchEngineResult GoogleSearchEngineResult
        {
            get { return googleSearchEngineResult; }
            set { googleSearchEngineResult = value; }
        }

        private SearchEngineResult youdaoSearchEngineResult = new SearchEngineResult();

        public SearchEngineResult YoudaoSearchEngineResult
        {
            get { return youdaoSearchEngineResult; }
            set { youdaoSearchEngineResult = value; }
        }

        private SearchEngineResult yahooSearchEngineResult = new SearchEngineResult();

        public SearchEngineResult YahooSearchEngineResult
        {
            get { return yahooSearchEngineResult; }
            set { yahooSearchEngineResult = value; }
        }

        private SearchEngineResult baiduSearchEngineResult = new SearchEngineResult();

        public SearchEngineResult BaiduSearchEngineResult
        {
            get { return baiduSearchEngineResult; }
            set { baiduSearchEngineResult = value; }
        }

        private SearchEngineResult bingSearchEngineResult = new SearchEngineResult();

        public SearchEngineResult BingSearchEngineResult
        {
            get { return bingSearchEngineResult; }
            set { bingSearchEngineResult = value; }
        }

        private SearchEngineResult sogouSearchEngineResult = new SearchEngineResult();

        public SearchEngineResult SogouSearchEngineResult
        {
            get { return sogouSearchEngineResult; }
            set { sogouSearchEngineResult = value; }
        }

        private SearchEngineResult baiduNewsResult = new SearchEngineResult();

        public SearchEngineResult BaiduNewsResult
        {
            get { return baiduNewsResult; }
            set { baiduNewsResult = value; }
        }

        private SearchEngineResult qihuForumResult = new SearchEngineResult();

        public SearchEngineResult QihuForumResult
        {
            get { return qihuForumResult; }
            set { qihuForumResult = value; }
        }

        private SearchEngineResult sinaMicroBlogResult = new SearchEngineResult();

        public SearchEngineResult SinaMicroBlogResult
        {
            get { return sinaMicroBlogResult; }
            set { sinaMicroBlogResult = value; }
        }

        private SearchEngineResult sousouEngineResult = new SearchEngineResult();

        public SearchEngineResult SousouEngineResult
        {
            get { return sousouEngineResult; }
            set { sousouEngineResult = value; }
        }

        private SearchEngineResult baiduBlogResult = new SearchEngineResult();

        public SearchEngineResult BaiduBlogResult
        {
            get { return baiduBlogResult; }
            set { baiduBlogResult = value; }
        }

        /// <summary>
        /// Field initializers run before this body, so the dictionary and every per-source result
        /// already exist when the keyword is stored.
        /// </summary>
        public MetaSearchEngineResult(string keyword)
        {
            this.keyword = keyword;
        }
    }

    public class SearchEngineResult
    {
        private string webPageSourceCode;
        private long resultCount;
        private List<SearchResultEntry> resultEntryList;

        public string WebPageSourceCode
        {
            get { return webPageSourceCode; }
            set { webPageSourceCode = value; }
        }

        public long ResultCount
        {
            get { return resultCount; }
            set { resultCount = value; }
        }

        public List<SearchResultEntry> ResultEntryList
        {
            get { return resultEntryList; }
            set { resultEntryList = value; }
        }

        #region 初始化
        /// <summary>
        /// Setting both the page text and the count to -1 lets a reader tell a result that was
        /// never filled in from one whose count was set to 0.
        /// </summary>
        public SearchEngineResult()
        {
            webPageSourceCode = "-1";
            resultCount = -1;
            // Every instance gets its own list, so entries added to one source's result never
            // appear in another's.
            resultEntryList = new List<SearchResultEntry>();
        }

        /// <summary>
        /// Stores the given text and count as they are, with no range check. It still allocates a
        /// fresh empty list, so ResultEntryList is non-null after either constructor and callers
        /// can add to it directly.
        /// </summary>
        public SearchEngineResult(string webPageSourceCode, long resultCount)
        {
            this.webPageSourceCode = webPageSourceCode;
            this.resultCount = resultCount;
            this.resultEntryList = new List<SearchResultEntry>();
        }
        #endregion
    }
}
