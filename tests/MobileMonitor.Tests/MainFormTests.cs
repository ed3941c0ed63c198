/*
 * Checks that a new MainForm opens on the library root, lists a folder added just before, and
 * shows the root's formatted path in its path label.
 */
using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.UI;
using Xunit;

namespace MobileMonitor.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartShowsTheLibraryRootAndItsItems()
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            // A Guid makes the name unique within the shared library, which other tests also add
            // to.
            string name = "Start " + System.Guid.NewGuid().ToString("N");
            Assert.True(library.AddFolder(name, library.Root));

            using (MainForm form = new MainForm())
            {
                // Single also asserts that the form holds exactly one LibraryBox and exactly one
                // Label.
                LibraryBox box = form.Controls.OfType<LibraryBox>().Single();
                Label path = form.Controls.OfType<Label>().Single();

                Assert.Same(library.Root, box.CurrentFolder);
                Assert.Contains(box.Items, item => item.Contents is Folder && ((Folder)item.Contents).Name == name);
                Assert.Equal(MobileMonitor.Process.Utils.FormatPathString(library.Root.Path), path.Text);
            }
        }
    }
}
