using System.Text.RegularExpressions;
using Xunit;
using static Telririx.SmoothNooz.Tests.Harness;

namespace Telririx.SmoothNooz.Tests
{
    /// <summary>One test a job of JOBS.md, through the Browser host on the sample site.</summary>
    public class JobTests
    {
        /// <summary>
        /// With platform MacIntel, this user agent makes the app report SubCode MacFirefox.
        /// </summary>
        private const string MacFirefox = "Mozilla/5.0 (Macintosh; Intel Mac OS X 10.6; rv:2.0) Gecko/20100101 Firefox/4.0";

        [Fact]
        public void Start_ShowsMainPageWithNewsScape_AndTheQuerySwitches()
        {
            // The Info and TraceStartup switches make startup steps appear as message boxes in the
            // output.
            using (var browser = Open("?Info&TraceStartup", platform: "MacIntel", userAgent: MacFirefox))
            {
                Assert.Contains("[MessageBox] App Constructor", browser.Output);
                Assert.Contains("[MessageBox] NewsScape GetLatestBatchGuids_Completed", browser.Output);
                Assert.Contains("SmoothNooz SubCode = MacFirefox", browser.Output);
                string screen = browser.Execute("show");
                Assert.Contains("#1 MainPage", screen);
                Assert.Contains("#5 NewsScape", screen);
            }
            // Without the switches, startup must trace no message boxes.
            using (var browser = Open())
                Assert.DoesNotContain("[MessageBox]", browser.Output);
        }

        [Fact]
        public void EditionList_ListsAvailableEditionsNewestFirst_AndLoadsTheFirst()
        {
            using (var browser = Open())
            {
                string screen = browser.Execute("show");
                // Index 0 of three editions is the newest, and it is loaded at start.
                Assert.Contains("selected=0/3", Line(screen, "PublicationListCBox"));
                // Either order of day and month is accepted, since the date format may vary.
                var dates = Regex.Matches(screen, @"TextBlock ""(\w+, \d+ March 2011|\w+, March \d+, 2011)""");
                Assert.Equal(3, dates.Count);
                Assert.StartsWith("Thursday", dates[0].Groups[1].Value);
                Assert.StartsWith("Wednesday", dates[1].Groups[1].Value);
                Assert.StartsWith("Tuesday", dates[2].Groups[1].Value);
                Assert.Contains("TextBlock \"Daily Example\"", screen);
                Assert.Contains("New Library Opens Downtown", screen);
            }
        }

        [Fact]
        public void OpenEdition_LoadsHeaderStoriesAndViewport_OrShowsTheErrorWindow()
        {
            using (var browser = Open())
            {
                browser.Execute("select PublicationListCBox 1");
                string screen = browser.Execute("show");
                // The header address is built from the service's authority, so the assertion holds
                // on any port.
                Assert.Contains("source=" + ServiceUri.GetLeftPart(System.UriPartial.Authority) + "/ClientBin/source/PageHeaders/PageHeader.png", Line(screen, "HeaderImage"));
                Assert.Contains("621b9819-bf2f-431c-8c14-d3eea3f99599/GeneratedImages/dzc_output.xml origin=0,0 width=0.3", Line(screen, "msiScape"));
                // Choosing edition 1 replaces the first edition's stories.
                Assert.DoesNotContain("New Library Opens Downtown", screen);

                // Edition 2's source data answers 404, which must reach the error window with its
                // status.
                string output = browser.Execute("select PublicationListCBox 2");
                Assert.Contains("[window opened] ErrorWindow", output);
                Assert.Contains("Source data failed to load", output);
                Assert.Contains("(404) Not Found", output);
            }
        }

        [Fact]
        public void PageThumbnails_LoadFromTheService_ZoomOnClick_GlowOnHover_AndOpenThePdf()
        {
            using (var browser = Open())
            {
                browser.Execute("select StoryPaneDisplayModeCBox 2");
                string screen = browser.Execute("show");
                // One thumbnail for each of the first edition's four pages.
                Assert.Equal(4, Regex.Matches(screen, @"Image source=stream of \d+ bytes").Count);
                string firstThumb = Number(screen, @"ListBoxItem");
                // Page n starts at origin 0.26 × (n − 1), so the third page opens at 0.52 with
                // width 0.22.
                string third = Regex.Matches(screen, @"^ *(#\d+) Image source=stream", RegexOptions.Multiline)[2].Groups[1].Value;
                browser.Execute("click " + third);
                Assert.Contains("origin=0.52,0 width=0.22", Line(browser.Execute("show"), "msiScape"));

                browser.Execute("enter " + firstThumb);
                Assert.Contains("glow", browser.Execute("show"));

                // The PDF opens in a new window from the first edition's source folder, page A1.
                string pdf = Number(screen, "source=/misc/pdf_file.png");
                string output = browser.Execute("click " + pdf);
                Assert.Contains("/ClientBin/source/498ce1d8-9ca3-4e26-b9e6-0a77afc7bc82/Pdf/A1.pdf _blank", output);
            }
        }

        [Fact]
        public void PageToolbar_MovesBetweenPages_Zooms_AndEnablesItsButtons()
        {
            using (var browser = Open())
            {
                string screen = browser.Execute("show");
                // On the first page there is no previous page.
                Assert.Contains("disabled", Line(screen, "PrevPageBtn"));
                browser.Execute("click NextPageBtn");
                screen = browser.Execute("show");
                Assert.Contains("origin=0.26,0 width=0.22", Line(screen, "msiScape"));
                Assert.DoesNotContain("disabled", Line(screen, "PrevPageBtn"));
                Assert.Contains("source=/misc/PrevPage.png", Line(screen, "PrevPageBtnImage"));

                // Zooming all the way out and then twice more reaches the lower limit, where the
                // button is disabled and its image swapped. One step in enables it again.
                browser.Execute("click ZoomAllOut");
                browser.Execute("click ZoomOutBtn");
                browser.Execute("click ZoomOutBtn");
                screen = browser.Execute("show");
                Assert.Contains("disabled", Line(screen, "ZoomOutBtn"));
                Assert.Contains("source=/misc/ZoomOut_disabled.png", Line(screen, "ZoomOutBtnImage"));
                browser.Execute("click ZoomInBtn");
                Assert.DoesNotContain("disabled", Line(browser.Execute("show"), "ZoomOutBtn"));
            }
        }

        [Fact]
        public void PageScapeMouse_WheelZoomsAboutThePoint_DragPans_LeavingEndsTheDrag()
        {
            using (var browser = Open())
            {
                // A notch at point 0,0 zooms about that point, so the origin stays at 0,0.
                browser.Execute("wheel msiScape 120 0 0");
                Assert.Contains("origin=0,0 width=0.2", Line(browser.Execute("show"), "msiScape"));
                browser.Execute("down msiScape 100 100");
                // A drag of 512 pixels to the right moves the origin left by 0.1, half of the 0.2
                // view width.
                browser.Execute("move msiScape 612 100");
                Assert.Contains("origin=-0.1,0 width=0.2", Line(browser.Execute("show"), "msiScape"));
                // Leaving the grid ends the drag, so the next move must not pan.
                browser.Execute("leave msiGrid");
                browser.Execute("move msiScape 0 100");
                Assert.Contains("origin=-0.1,0 width=0.2", Line(browser.Execute("show"), "msiScape"));

                browser.Execute("click " + Number(browser.Execute("show"), "TextBlock \"New Library Opens Downtown\""));
                string pinned = Line(browser.Execute("show"), "msiScape");
                // While a story is pinned, a resize fits the view to it again.
                browser.Execute("resize 1024 300");
                Assert.NotEqual(pinned, Line(browser.Execute("show"), "msiScape"));
            }
        }

        [Fact]
        public void StoriesPaneModes_RebuildTheTabs_AndTheModeIsSaved()
        {
            // Both sessions share this storage, so the second one reads what the first one saved.
            string storage = NewStorage();
            using (var browser = Open(storage: storage))
            {
                string screen = browser.Execute("show");
                // The section tabs follow All Stories, in the order Metro, then National.
                Assert.Matches("header= \"All Stories\"[^\n]*\n(.*\n)*.*header= \"Metro\"(.*\n)*.*header= \"National\"", screen);
                browser.Execute("select StoryPaneDisplayModeCBox 1");
                screen = browser.Execute("show");
                Assert.Contains("header= \"News\"", screen);
                Assert.DoesNotContain("header= \"Metro\"", screen);
                browser.Execute("select StoryPaneDisplayModeCBox 2");
                screen = browser.Execute("show");
                Assert.Contains("header= \"Thumbnails\"", screen);
                // Thumbnail mode hides the view option box and drops the five-column story layout.
                Assert.Contains("collapsed", Line(screen, "HeadlineStoryViewOptionCBox"));
                Assert.DoesNotContain("columns=5,300,*,300,5", screen);
            }
            using (var browser = Open(storage: storage))
                Assert.Contains("selected=2/3", Line(browser.Execute("show"), "StoryPaneDisplayModeCBox"));
        }

        [Fact]
        public void StoryViewOptions_ShowSummaries_OrTooltips_AndTheChoiceIsRestored()
        {
            string storage = NewStorage();
            using (var browser = Open(storage: storage))
            {
                // Option 3 puts the byline and summary in a tooltip. Option 1 shows the summary in
                // column 2 with no tooltip.
                browser.Execute("select HeadlineStoryViewOptionCBox 3");
                Assert.Contains("tooltip=\"By Ann Writer | The new city library", browser.Execute("show"));
                browser.Execute("select HeadlineStoryViewOptionCBox 1");
                string screen = browser.Execute("show");
                Assert.DoesNotContain("tooltip=", screen);
                Assert.Matches("TextBlock \"The new city library[^\n]*column=2\n", screen);
            }
            using (var browser = Open(storage: storage))
                Assert.Contains("selected=1/4", Line(browser.Execute("show"), "HeadlineStoryViewOptionCBox"));
        }

        [Fact]
        public void StoryFocus_HoverHighlights_ClickPinsZoomsAndDraws_ClickAgainUnpins()
        {
            using (var browser = Open())
            {
                string screen = browser.Execute("show");
                string item = Number(screen, "ListBoxItem");
                string headline = Number(screen, "TextBlock \"New Library Opens Downtown\"");
                browser.Execute("enter " + item);
                screen = browser.Execute("show");
                // Hovering makes the item glow and shows the star.
                Assert.Contains("glow", Regex.Match(screen, ".*New Library Opens Downtown.*").Value);
                Assert.Contains("source=/misc/Star.png", screen);

                // A click pins the story: the lock icon appears, the view moves off the default,
                // and a four-point outline is drawn.
                browser.Execute("click " + headline);
                screen = browser.Execute("show");
                Assert.Contains("source=/misc/Lock_icon.png", screen);
                Assert.DoesNotContain("origin=0,0 width=0.22", Line(screen, "msiScape"));
                Assert.Contains("Polygon points=4", screen);

                // A second click on the same headline unpins it.
                browser.Execute("click " + headline);
                screen = browser.Execute("show");
                Assert.DoesNotContain("Lock_icon.png", screen);
                Assert.Contains("source=/misc/Star.png", screen);
            }
        }

        [Fact]
        public void StoryText_ShowsTheChosenStory_KeepsItsWidth_OrSaysThereIsNone()
        {
            string storage = NewStorage();
            using (var browser = Open(storage: storage))
            {
                string link = Number(browser.Execute("show"), "Image source=/misc/StoryText.png");
                browser.Execute("click " + link);
                string screen = browser.Execute("show");
                Assert.Contains("\"New Library Opens Downtown\" font=Arial Black,20", Line(screen, "HeadlineTextBox"));
                Assert.Contains("\"By Ann Writer\"", Line(screen, "BylineTextBox"));
                // The paragraph break shows as an escaped \n\n in the screen text.
                Assert.Contains("crowd of readers.\\n\\nThe building", Line(screen, "StoryTextBox"));
                Assert.Contains("\"Page A1\"", Line(screen, "SectionAndPageBlock"));
                // The width is a fraction of the window: 0.64 × 800 = 512 and 0.64 × 1000 = 640.
                Assert.Contains("width=512", Line(screen, "StoryTextBox"));
                browser.Execute("resize 800 600");
                screen = browser.Execute("show");
                Assert.Contains("width=512", Line(screen, "StoryTextBox"));
                Assert.Contains("value=0.64", Line(screen, "WidthSlider"));
                browser.Execute("resize 1000 600");
                Assert.Contains("width=640", Line(browser.Execute("show"), "StoryTextBox"));
                browser.Execute("click ReturnToNewsScapeLink");
            }
            // With no story chosen, the text page shows a placeholder but still restores the saved
            // width.
            using (var browser = Open("#/StoryText", storage))
            {
                string screen = browser.Execute("show");
                Assert.Contains("\"No story text is available\"", Line(screen, "StoryTextBox"));
                Assert.Contains("value=0.64", Line(screen, "WidthSlider"));
            }
        }

        [Fact]
        public void Preferences_AreSavedWhenLeaving_ReappliedToTheStoriesPane_AndRestored()
        {
            string storage = NewStorage();
            using (var browser = Open(storage: storage))
            {
                browser.Execute("click Link2");
                browser.Execute("click StoryPaneRightRBtn");
                browser.Execute("click ShowBylineInStoryPane");
                string screen = browser.Execute("show");
                Assert.Contains("unchecked", Line(screen, "StoryPaneLeftRBtn"));
                // The font family box is found by its starting state, item 1 of 11. Item 4 gives
                // Courier New.
                string family = Regex.Matches(screen, @"^ *(#\d+) ComboBox selected=1/11", RegexOptions.Multiline)[0].Groups[1].Value;
                browser.Execute("select " + family + " 4");
                Assert.Contains("\"Sample\" font=Courier New,12", browser.Execute("show"));
                browser.Execute("click Link1");
                screen = browser.Execute("show");
                // Column 3 places the stories panel on the right.
                Assert.Contains("column=3", Line(screen, "StoriesPanelGrid"));
                Assert.Contains("\"New Library Opens Downtown\" font=Courier New,12", screen);
            }
            using (var browser = Open(storage: storage))
            {
                string screen = browser.Execute("show");
                Assert.Contains("column=3", Line(screen, "StoriesPanelGrid"));
                Assert.Contains("\"New Library Opens Downtown\" font=Courier New,12", screen);
                browser.Execute("click Link2");
                screen = browser.Execute("show");
                Assert.Contains("unchecked", Line(screen, "ShowBylineInStoryPane"));
                // The leading space keeps "unchecked" from matching.
                Assert.Contains(" checked", Line(screen, "StoryPaneRightRBtn"));
            }
        }

        [Fact]
        public void About_OpensInTheFrame()
        {
            using (var browser = Open())
            {
                browser.Execute("click Link3");
                string screen = browser.Execute("show");
                Assert.Contains("#5 About", screen);
                Assert.Contains("\"About\"", Line(screen, "HeaderText"));
                Assert.Contains("state=ActiveLink", Line(screen, "Link3"));
            }
        }

        [Fact]
        public void ErrorWindow_ShowsPageNotFound_AndOkClosesIt()
        {
            // An unknown page address opens the error window during startup.
            using (var browser = Open("#/NoSuchPage"))
            {
                Assert.Contains("[window opened] ErrorWindow", browser.Output);
                Assert.Contains("Page not found: \"/NoSuchPage\"", browser.Output);
                Assert.Contains("[window closed] ErrorWindow", browser.Execute("click OKButton"));
                Assert.DoesNotContain("ErrorWindow", browser.Execute("show"));
            }
        }

        [Fact]
        public void MacWheel_ReachesThePageScapeAndTheStoryLists_ThroughTheDom()
        {
            // On MacIntel, the wheel must reach both the page scape and the story list through the
            // DOM.
            using (var browser = Open(platform: "MacIntel", height: 200))
            {
                browser.Execute("wheel msiScape 120 0 0");
                Assert.Contains("width=0.2", Line(browser.Execute("show"), "msiScape"));
            }
            using (var browser = Open(platform: "MacIntel", userAgent: MacFirefox, height: 200))
            {
                string headline = Number(browser.Execute("show"), "TextBlock \"New Library Opens Downtown\"");
                browser.Execute("wheel " + headline + " -120");
                Assert.Contains("scroll=1", browser.Execute("show"));
            }
        }
    }
}
