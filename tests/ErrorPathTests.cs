extern alias server;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using server::Telririx.SmoothNooz.DataService;
using static Telririx.SmoothNooz.Tests.Harness;

namespace Telririx.SmoothNooz.Tests
{
    /// <summary>The error paths and limits that the jobs rest on.</summary>
    public class ErrorPathTests
    {
        /// <summary>
        /// Only the service calls fail here; the start itself completed before the server was
        /// disposed.
        /// </summary>
        [Fact]
        public void FailedServiceCall_ShowsTheErrorWindow()
        {
            // The test gets its own server so that disposing it cuts off only the browser opened
            // on it.
            var own = new DataServer(Site, "127.0.0.1", DataServer.FindFreePort());
            own.Start();
            using (var browser = Open(server: own))
            {
                // Disposing after the browser has started means choosing edition 1 is the first
                // call that finds no server.
                own.Dispose();
                string output = browser.Execute("select PublicationListCBox 1");
                Assert.Contains("[window opened] ErrorWindow", output);
                Assert.Contains("Unable to reference Source Data", output);
            }
        }

        [Fact]
        public void PageThumbnails_StillLoad_AfterFourCallsThatReturnNone()
        {
            // A copy of the sample site where the first edition's four pages have no thumbnail.
            string site = Path.Combine(NewStorage(), "site");
            foreach (string file in Directory.GetFiles(Site, "*", SearchOption.AllDirectories))
            {
                // Dropping Site and one separator keeps the path relative to the site root, so the
                // copy lands at the same place under the new root.
                string copy = Path.Combine(site, file.Substring(Site.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Without this folder, each of the first edition's four pages has no thumbnail to
            // return.
            Directory.Delete(Path.Combine(site, "ClientBin/source/498ce1d8-9ca3-4e26-b9e6-0a77afc7bc82/Thumbnails"), true);
            using (var own = new DataServer(site, "127.0.0.1", DataServer.FindFreePort()))
            {
                own.Start();
                using (var browser = Open(server: own))
                {
                    browser.Execute("select PublicationListCBox 1");
                    browser.Execute("select StoryPaneDisplayModeCBox 2");
                    // Edition 1's three thumbnails must still arrive after the first edition's
                    // four empty answers.
                    Assert.Equal(3, Regex.Matches(browser.Execute("show"), @"Image source=stream of \d+ bytes").Count);
                }
            }
        }

        [Fact]
        public void StoryListWheel_ScrollsOneItemANotch_AndStaysWithinTheList()
        {
            using (var browser = Open(height: 200))
            {
                string headline = Number(browser.Execute("show"), "TextBlock \"New Library Opens Downtown\"");
                // A notch up while already at the top must leave the list at item 0.
                browser.Execute("wheel " + headline + " 120");
                Assert.Contains("scroll=0", browser.Execute("show"));
                // One notch of 120 moves one item, so four notches ask for more than the list can
                // scroll.
                for (int i = 0; i < 4; i++)
                    browser.Execute("wheel " + headline + " -120");
                // Seven stories, five fit in 200 pixels: the list stops two items down.
                Assert.Contains("scroll=2", browser.Execute("show"));
            }
        }

        [Fact]
        public void SwitchingStoryTabs_DropsThePin()
        {
            using (var browser = Open())
            {
                string screen = browser.Execute("show");
                browser.Execute("click " + Number(screen, "TextBlock \"New Library Opens Downtown\""));
                Assert.Contains("Lock_icon.png", browser.Execute("show"));
                // Leaving tab 0 and coming back must clear both the pin icon and the hover glow.
                browser.Execute("select StoryPaneTabControl 1");
                browser.Execute("select StoryPaneTabControl 0");
                screen = browser.Execute("show");
                Assert.DoesNotContain("Lock_icon.png", screen);
                Assert.DoesNotContain("glow", screen);
            }
        }
    }
}
