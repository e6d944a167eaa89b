/*
 * Downloads an RSS document, copies channel and item fields into plain RssFeed and RssItem
 * objects, and renders them into HTML templates. Retrieve never throws: success raises FeedLoaded,
 * and failure sets ErrorMessage and raises Error. Every element lookup goes through FirstChild and
 * Text. These compare local names only, so prefixed elements are found by their bare name, and
 * absent elements give empty text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Xml;

namespace BLL.RSSFeedReader
{
    public class RssItem
    {
        public string Title = "";
        public string Link = "";
        public string Description = "";
        public string PubDate = "";
    }

    /// <summary>
    /// A read feed; ErrorMessage is empty when it loaded.
    /// </summary>
    public class RssFeed
    {
        public string Title = "";
        public string Link = "";
        public string Description = "";
        public string ErrorMessage = "";
        public List<RssItem> Items = new List<RssItem>();
    }

    public class RssReaderErrorEventArgs : EventArgs
    {
        public RssReaderErrorEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; private set; }
    }

    public delegate void RssReaderErrorEventHandler(object sender, RssReaderErrorEventArgs e);

    /// <summary>
    /// Reads an RSS 2.0 feed (channel/item) or, in RdfMode, an RSS 1.0 feed (items beside the channel)
    /// and turns it into HTML by filling templates: [TITLE], [LINK], [DESCRIPTION] and [ITEMS] in the
    /// feed template, [TITLE], [LINK], [DESCRIPTION] and [DATE] in the item template.
    /// </summary>
    public class GartarelRss
    {
        /// <summary>
        /// Changes where items are looked for, and takes the item date from date instead of
        /// pubDate.
        /// </summary>
        public bool RdfMode { get; set; }

        public event EventHandler FeedLoaded;
        public event RssReaderErrorEventHandler Error;

        public RssFeed Retrieve(string url)
        {
            RssFeed feed = new RssFeed();
            try
            {
                XmlDocument doc = new XmlDocument();
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    doc.LoadXml(client.DownloadString(url));
                }
                // Matched by local name, so an RDF root's channel is found the same way as an RSS
                // 2.0 root's.
                XmlNode channel = FirstChild(doc.DocumentElement, "channel");
                if (channel == null) throw new XmlException("No channel in " + url);
                feed.Title = Text(channel, "title");
                feed.Link = Text(channel, "link");
                feed.Description = Text(channel, "description");
                // In RDF feeds the items sit beside the channel under the root, so the loop scans
                // the root's children instead.
                foreach (XmlNode node in (RdfMode ? doc.DocumentElement : channel).ChildNodes)
                {
                    if (node.LocalName != "item") continue;
                    feed.Items.Add(new RssItem
                    {
                        Title = Text(node, "title"),
                        Link = Text(node, "link"),
                        Description = Text(node, "description"),
                        PubDate = RdfMode ? Text(node, "date") : Text(node, "pubDate")
                    });
                }
                if (FeedLoaded != null) FeedLoaded(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // The returned feed keeps whatever was read before the failure, for example a
                // title without items.
                feed.ErrorMessage = ex.Message;
                if (Error != null) Error(this, new RssReaderErrorEventArgs(ex));
            }
            return feed;
        }

        /// <summary>
        /// The feed template filled with the feed and its first maxItems items, separator between them.
        /// </summary>
        public static string CreateHtml(RssFeed feed, string feedTemplate, string itemTemplate, string separator, int maxItems)
        {
            StringBuilder items = new StringBuilder();
            // Stops at whichever comes first, maxItems or the item count. With 5 items and
            // maxItems 3 the result is item, separator, item, separator, item. A maxItems of 0 or
            // less leaves [ITEMS] empty.
            for (int i = 0; i < feed.Items.Count && i < maxItems; i++)
            {
                RssItem item = feed.Items[i];
                if (i > 0) items.Append(separator);
                items.Append(itemTemplate.Replace("[TITLE]", item.Title).Replace("[LINK]", item.Link)
                    .Replace("[DESCRIPTION]", item.Description).Replace("[DATE]", item.PubDate));
            }
            // Replace substitutes every occurrence, so a marker used twice in a template is filled
            // twice.
            return feedTemplate.Replace("[TITLE]", feed.Title).Replace("[LINK]", feed.Link)
                .Replace("[DESCRIPTION]", feed.Description).Replace("[ITEMS]", items.ToString());
        }

        private static XmlNode FirstChild(XmlNode parent, string localName)
        {
            foreach (XmlNode node in parent.ChildNodes)
                if (node.LocalName == localName) return node;
            return null;
        }

        /// <summary>
        /// A missing element gives empty text, which matches the empty-string defaults of RssItem
        /// and RssFeed.
        /// </summary>
        private static string Text(XmlNode parent, string localName)
        {
            XmlNode node = FirstChild(parent, localName);
            return node != null ? node.InnerText : "";
        }
    }
}
