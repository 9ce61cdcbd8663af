/*
 * Unit tests that pin down the parsing and defaulting rules behind editions, pages, stories, font
 * pickers and stored preferences. Each test builds the objects straight from literal strings or
 * settings and checks the parsed values, so a change to any parser shows up here.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Media;
using Telririx.SmoothNooz.SmoothNoozWebServiceReference;
using Telririx.SmoothNooz.Views;
using Xunit;

namespace Telririx.SmoothNooz.Tests
{
    /// <summary>The rules that the edition list, the pages, the stories and the preferences rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void BatchGuid_ReadsDateProductAndEdition_AndLeavesThemEmptyForAKeyNotInSixParts()
        {
            // The key is six brace-wrapped parts with padding spaces around it; the first, third
            // and fourth parts supply the date, product and edition.
            var bg = new NewsScape.BatchGuid(" {{2011-03-01}} {{0358fc33-bdb4-4f6a-af8a-88ac7bf5026d}} {{Daily Example}} {{City Edition}} {{CE}} ");
            Assert.Equal(new DateTime(2011, 3, 1), bg.PubDate);
            Assert.Equal("Daily Example", bg.ProductName);
            Assert.Equal("City Edition", bg.Edition);

            // With only two parts, nothing is read, so ProductName stays null and PubDate stays
            // DateTime.MinValue.
            var bad = new NewsScape.BatchGuid("{{2011-03-01}} {{Daily Example}}");
            Assert.Null(bad.ProductName);
            Assert.Equal(DateTime.MinValue, bad.PubDate);
        }

        private static SmoothNoozDBStory Story(string contour, string page = "P1")
        {
            // The contour doubles as the headline, so the page test can read the sort order back
            // from the headlines.
            return new SmoothNoozDBStory { SpatialContour = contour, ParentPageObjectId = page, Headline = contour, Byline = "", StoryText = "" };
        }

        [Fact]
        public void StoryContour_SkipsATrailingComma_StopsAtABadNumber_AndBoundsThePoints()
        {
            // The trailing comma adds no point, giving three points; the bounds run from x 50 to
            // 950 and y 80 to 640, so width 900 and height 560.
            var story = new NewsScape.SmoothNoozStory(Story("50,80,950,80,950,640,"));
            Assert.Equal(3, story.SpatialContour.Length);
            Assert.Equal(new Rect(50, 80, 900, 560), story.BoundingRect);

            // Parsing stops at "x", so only (10,20) survives and it is also the top-left.
            var broken = new NewsScape.SmoothNoozStory(Story("10,20,x,40,50,60"));
            Assert.Single(broken.SpatialContour);
            Assert.Equal(new Point(10, 20), broken.SpatialTopLeft());
        }

        [Fact]
        public void Page_ParsesItsBounds_AndSortsStoriesTopThenLeft()
        {
            var dbpage = new SmoothNoozDBPage
            {
                ObjectId = "P1", SectionHeader = "News", SpatialBounds = "10,20,1010,1520",
                Stories = new System.Collections.ObjectModel.ObservableCollection<SmoothNoozDBStory>
                {
                    Story("500,700,900,700,900,900"), Story("600,100,900,100,900,600"), Story("50,700,400,700,400,900"),
                },
            };
            var page = new NewsScape.SmoothNoozPage(dbpage);
            // The bounds string is read as left, top, right, bottom: 1010-10 gives 1000 and
            // 1520-20 gives 1500.
            Assert.Equal(new Rect(10, 20, 1000, 1500), page.SpatialBounds);
            // Tops are 700, 100 and 700, so the top-100 story comes first; the two top-700 stories
            // then order by left, 50 before 500.
            Assert.Equal(new[] { "600,100,900,100,900,600", "50,700,400,700,400,900", "500,700,900,700,900,900" },
                Array.ConvertAll(page.Stories.ToArray(), s => s.Headline));

            dbpage.SpatialBounds = "10,20,1010";
            // Three numbers instead of four leave the bounds as an empty Rect.
            Assert.Equal(new Rect(), new NewsScape.SmoothNoozPage(dbpage).SpatialBounds);
        }

        [Fact]
        public void FontConverters_MapAFontsValuesToTheComboIndexes()
        {
            // Each converter turns a font value into its combo-box index, e.g. colour 8B,00,00
            // maps to 1 and size 12 maps to 5.
            Assert.Equal(1, new FontColorSelectionConverter().Convert(Color.FromArgb(0xFF, 0x8B, 0, 0), null, null, null));
            Assert.Equal(5, new FontSizeSelectionConverter().Convert(12, null, null, null));
            Assert.Equal(10, new FontFamilySelectionConverter().Convert("Verdana", null, null, null));
            Assert.Equal(1, new FontWeightSelectionConverter().Convert(FontWeights.Bold, null, null, null));
            Assert.Equal(1, new FontStyleSelectionConverter().Convert("Italic", null, null, null));
            // Style names match regardless of case, and a weight name without a match, like
            // Semibold, falls back to Normal.
            Assert.Equal(FontStyles.Italic.ToString(), Preferences.ConvertFontStyleFromString("ITALIC").ToString());
            Assert.Equal(FontWeights.Normal.ToString(), Preferences.ConvertFontWeightFromString("Semibold").ToString());
        }

        [Fact]
        public void Preferences_ReadBackStoredValues_AndAValueOfTheWrongTypeLeavesTheRestAtDefaults()
        {
            // A fresh storage folder keeps settings from earlier runs out of this test.
            SilverlightStandIn.PluginHost.StorageFolder = Harness.NewStorage();
            var settings = IsolatedStorageSettings.ApplicationSettings;
            settings["Font 1 Weight"] = "Bold";
            settings["Font 2 Weight"] = "Heavy";
            settings["Font 1 Color"] = new byte[] { 0x20, 0x40, 0x80 };
            settings["Font 3 Size"] = "big";
            settings["Font 4 Size"] = 30;
            settings["StoryPane_Position"] = App.Preferences.StoriesPaneSide.Right;
            settings["StoryPane_ShowByline"] = "no";
            settings["StoryText_WidthPct"] = 0.8;
            try
            {
                var prefs = new App.Preferences();
                Assert.Equal("Bold", prefs.GetPreferenceFont(0).Weight.ToString());
                Assert.Equal("#FF204080", prefs.GetPreferenceFont(0).Color.ToString());
                // Heavy has no matching weight, so font 2 stays Normal.
                Assert.Equal("Normal", prefs.GetPreferenceFont(1).Weight.ToString());
                Assert.Equal(11, prefs.GetPreferenceFont(2).Size);
                // Font 4 stores 30 yet the test expects 20, and the width stores 0.8 yet expects
                // 0.5: per the test name, a wrong-typed value like "big" leaves the rest at
                // defaults.
                Assert.Equal(20, prefs.GetPreferenceFont(3).Size);
                Assert.Equal(App.Preferences.StoriesPaneSide.Right, prefs.StoryPane_Position);
                Assert.Equal(0.5, prefs.StoryText_WidthPct);
                // Asking for index 9 must give back the very same object as index 0.
                Assert.Same(prefs.GetPreferenceFont(0), prefs.GetPreferenceFont(9));
            }
            finally
            {
                // The settings object is shared, so every key written above is removed to keep
                // other tests from seeing it.
                foreach (var key in new[] { "Font 1 Weight", "Font 2 Weight", "Font 1 Color", "Font 3 Size", "Font 4 Size", "StoryPane_Position", "StoryPane_ShowByline", "StoryText_WidthPct" })
                    settings.Remove(key);
            }
        }
    }
}
