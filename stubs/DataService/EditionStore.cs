// Replacement for the server side: the database behind the data service, read from the sample
// data file App_Data/editions.xml of the site (see that file for its form).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Telririx.SmoothNooz.SmoothNoozWebServiceReference;

namespace Telririx.SmoothNooz.DataService
{
    /// <summary>
    /// The editions, pages and stories of the sample data file, answered the way the data
    /// service's operations answer. The file is read afresh for each store.
    /// </summary>
    internal sealed class EditionStore
    {
        public const string DataFile = "App_Data/editions.xml";

        private readonly string _siteRoot;
        private readonly string _sourceFolder;
        private readonly List<XElement> _editions;

        public EditionStore(string siteRoot)
        {
            _siteRoot = siteRoot;
            XElement root = XDocument.Load(Path.Combine(siteRoot, DataFile)).Root;
            _sourceFolder = (string)root.Attribute("SourceFolder") ?? "ClientBin/source";
            _editions = root.Elements("Edition").ToList();
        }

        /// <summary>
        /// Keys of the newest editions first, at most maxGuids of them, in the form
        /// {{date}} {{guid}} {{product}} {{edition name}} {{edition code}}.
        /// </summary>
        public ObservableCollection<string> GetLatestBatchGuids(int maxGuids, bool onlyAvailable)
        {
            IEnumerable<XElement> editions = _editions;
            if (onlyAvailable)
                editions = editions.Where(e => ThumbStatus(e) == Tbl_SmoothNoozBatchesThumbStatus.Available
                                            && DeepZoomStatus(e) == Tbl_SmoothNoozBatchesDeepZoomStatus.Available);
            var keys = editions.OrderByDescending(PubDate)
                               .Take(Math.Max(0, maxGuids))
                               .Select(e => String.Format("{{{{{0}}}}} {{{{{1}}}}} {{{{{2}}}}} {{{{{3}}}}} {{{{{4}}}}}",
                                   (string)e.Attribute("Date"), (string)e.Attribute("Guid"), (string)e.Attribute("Product"),
                                   (string)e.Attribute("Name"), (string)e.Attribute("Code")));
            return new ObservableCollection<string>(keys);
        }

        /// <summary>The edition's batch and pages, or null for an unknown key.</summary>
        public DbBatchData SelectBatchDataByGuid(string key, bool inclStories)
        {
            XElement edition = FindEdition(key);
            if (edition == null)
                return null;
            return new DbBatchData
            {
                Batch = new SmoothNoozDBBatch
                {
                    PageHeaderFilename = (string)edition.Attribute("PageHeaderFilename") ?? "",
                    ThumbStatus = ThumbStatus(edition),
                    DeepZoomStatus = DeepZoomStatus(edition),
                },
                Pages = Pages(edition, inclStories),
            };
        }

        /// <summary>The edition's pages, empty for an unknown key.</summary>
        public ObservableCollection<SmoothNoozDBPage> SelectByGuid(string key, bool inclStories)
        {
            XElement edition = FindEdition(key);
            return edition == null ? new ObservableCollection<SmoothNoozDBPage>() : Pages(edition, inclStories);
        }

        /// <summary>
        /// The thumbnail of the page with the given id, or of every page of the edition when the id is
        /// null; a page without a thumbnail file is left out.
        /// </summary>
        public ObservableCollection<DbThumbnail> SelectThumbsByGuid(string key, string objectId)
        {
            var thumbs = new ObservableCollection<DbThumbnail>();
            XElement edition = FindEdition(key);
            if (edition == null)
                return thumbs;
            foreach (XElement page in edition.Elements("Page"))
            {
                string id = (string)page.Attribute("ObjectId");
                if (objectId != null && id != objectId)
                    continue;
                string rel = (string)page.Attribute("Thumbnail");
                if (String.IsNullOrEmpty(rel))
                    continue;
                string file = Path.Combine(_siteRoot, _sourceFolder, (string)edition.Attribute("Guid"), rel);
                if (File.Exists(file))
                    thumbs.Add(new DbThumbnail { ObjectId = id, ImageData = File.ReadAllBytes(file) });
            }
            return thumbs;
        }

        /// <summary>
        /// Finds an edition by its whole key (the guid is its second part) or by a plain guid.
        /// </summary>
        private XElement FindEdition(string key)
        {
            if (key == null)
                return null;
            string[] parts = key.Split(new[] { "{{" }, StringSplitOptions.None);
            string guidPart = parts.Length == 6 ? parts[2] : key;
            Guid guid;
            if (!Guid.TryParse(guidPart.Trim('}', ' '), out guid) && !Guid.TryParse(guidPart.Trim(), out guid))
                return null;
            return _editions.FirstOrDefault(e => Guid.Parse((string)e.Attribute("Guid")) == guid);
        }

        private ObservableCollection<SmoothNoozDBPage> Pages(XElement edition, bool inclStories)
        {
            string guid = (string)edition.Attribute("Guid");
            var pages = new ObservableCollection<SmoothNoozDBPage>();
            foreach (XElement page in edition.Elements("Page").OrderBy(p => int.Parse((string)p.Attribute("RunningPageNumber"), CultureInfo.InvariantCulture)))
            {
                var dbPage = new SmoothNoozDBPage
                {
                    ItemId = ItemId(page),
                    BatchGuid = guid,
                    ObjectId = (string)page.Attribute("ObjectId"),
                    SectionHeader = (string)page.Attribute("Section"),
                    PageName = (string)page.Attribute("PageName"),
                    ProductName = (string)edition.Attribute("Product"),
                    Desk = (string)page.Attribute("Desk"),
                    Edition = (string)edition.Attribute("Name"),
                    RunningPageNumber = (string)page.Attribute("RunningPageNumber"),
                    PubDate = PubDate(edition),
                    SpatialBounds = (string)page.Attribute("SpatialBounds"),
                    Stories = new ObservableCollection<SmoothNoozDBStory>(),
                };
                if (inclStories)
                {
                    foreach (XElement story in page.Elements("Story"))
                    {
                        dbPage.Stories.Add(new SmoothNoozDBStory
                        {
                            ItemId = ItemId(story),
                            BatchGuid = guid,
                            ObjectId = (string)story.Attribute("ObjectId"),
                            Byline = (string)story.Attribute("Byline") ?? "",
                            Headline = (string)story.Attribute("Headline"),
                            StoryText = String.Join("\r\n", story.Elements("P").Select(p => p.Value)),
                            StorySummaryLength = (int)story.Attribute("SummaryLength"),
                            FirstPage = dbPage.PageName,
                            ParentPageObjectId = dbPage.ObjectId,
                            SpatialContour = (string)story.Attribute("SpatialContour"),
                        });
                    }
                }
                pages.Add(dbPage);
            }
            return pages;
        }

        /// <summary>A page's or story's ItemId: its 1-based place among its kind in the file.</summary>
        private int ItemId(XElement element)
        {
            return element.Document.Descendants(element.Name).TakeWhile(e => e != element).Count() + 1;
        }

        private static DateTime PubDate(XElement edition)
        {
            return DateTime.ParseExact((string)edition.Attribute("Date"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static Tbl_SmoothNoozBatchesThumbStatus ThumbStatus(XElement edition)
        {
            return (Tbl_SmoothNoozBatchesThumbStatus)Enum.Parse(typeof(Tbl_SmoothNoozBatchesThumbStatus), (string)edition.Attribute("ThumbStatus"));
        }

        private static Tbl_SmoothNoozBatchesDeepZoomStatus DeepZoomStatus(XElement edition)
        {
            return (Tbl_SmoothNoozBatchesDeepZoomStatus)Enum.Parse(typeof(Tbl_SmoothNoozBatchesDeepZoomStatus), (string)edition.Attribute("DeepZoomStatus"));
        }
    }
}
