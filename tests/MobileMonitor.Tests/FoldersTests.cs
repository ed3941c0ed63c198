/*
 * Exercises the main form's new-folder command against the shared library from
 * ServiceMgr.Instance. It calls the form's private menu handlers through FormDriver and passes
 * scripts for the dialogs they raise to Modal.Answer. Every folder name gets a random suffix so
 * tests sharing the library never collide. Select highlights a LibraryBox row by its contents, and
 * the Open command then acts on that row. The first test checks where a new folder lands and that
 * Open and Up move between folders; the second checks name validation and the duplicate-name
 * failure.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.UI;
using Xunit;

namespace MobileMonitor.Tests
{
    public class FoldersTests
    {
        /// <summary>
        /// Appends the first 8 hex digits of a new GUID ("N" has no hyphens), e.g. "Parent
        /// 3f2a9c1b", so names stay distinct across runs on the same library.
        /// </summary>
        internal static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Highlights the item showing the given contents, as a tap on it does.</summary>
        internal static void Select(LibraryBox box, Func<object, bool> contents)
        {
            // FindIndex gives -1 when no item matches, and the NotNull check below is there to
            // catch that.
            box.SelectedIndex = box.Items.FindIndex(item => contents(item.Contents));
            Assert.NotNull(box.SelectedItem);
        }

        internal static void Select(LibraryBox box, string folder)
        {
            // Only folders match, and only by exact name, so an item of another kind with that
            // name is skipped.
            Select(box, contents => contents is Folder && ((Folder)contents).Name == folder);
        }

        [Fact]
        public void NewFolderGoesInTheChosenParentWhichOpenAndUpEnterAndLeave()
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            string parent = Unique("Parent"), child = Unique("Child");
            Assert.True(library.AddFolder(parent, library.Root));
            // Twenty fillers make the root's list long enough to need a scroll bar, which opening
            // the smaller parent must then hide.
            for (int i = 0; i < 20; i++) library.AddFolder(Unique("Filler"), library.Root);

            using (MainForm form = new MainForm())
            {
                form.Show();
                LibraryBox box = FormDriver.Get<LibraryBox>(form, "libraryBox");
                Folder picked = library.Root.Subfolders.Single(f => f.Name == parent);
                // The dialog's CurrentFolder is set to the chosen parent before Add, so the new
                // folder must go there and not into the root.
                Modal.Answer(() => FormDriver.Click(form, "menuItemNewFolder_Click"),
                    dialog =>
                    {
                        FormDriver.Get<TextBox>(dialog, "textBoxFolderName").Text = child;
                        ((AddFolderForm)dialog).CurrentFolder = picked;
                        FormDriver.Click(dialog, "menuItemAdd_Click");
                    });

                Folder made = library.Root.Subfolders.Single(f => f.Name == parent);
                Assert.True(made.ContainsFolder(child));
                Assert.False(library.Root.ContainsFolder(child));

                // Scrolls to the last row first, so the box is scrolled down when it switches to
                // the smaller folder.
                box.EnsureVisible(box.Items.Count - 1);
                Select(box, parent);
                FormDriver.Click(form, "menuItemOpen_Click");
                // Hiding the root's scroll bar painted rows the smaller folder lacks, which ended
                // the program.
                Assert.False(form.IsDisposed);
                Assert.Same(made, box.CurrentFolder);
                Assert.Contains(box.Items, item => item.Contents is Folder && ((Folder)item.Contents).Name == child);

                // Assert.Same requires the very root object back, not an equal one.
                FormDriver.Click(form, "menuItemUp_Click");
                Assert.Same(library.Root, box.CurrentFolder);
            }
        }

        [Fact]
        public void NewFolderRefusesAnEmptyNameAndReportsANameTheParentHolds()
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            string name = Unique("Taken");
            Assert.True(library.AddFolder(name, library.Root));

            using (MainForm form = new MainForm())
            {

                // The first Add has an empty name and must raise the validation message. Once that
                // is dismissed, the same dialog gets the taken name, and Add must report the
                // creation failure.
                Modal.Answer(() => FormDriver.Click(form, "menuItemNewFolder_Click"),
                    dialog => FormDriver.Click(dialog, "menuItemAdd_Click"),
                    Modal.Ok(Resources.AddFolderForm_Validation_Name),
                    dialog =>
                    {
                        Assert.IsType<AddFolderForm>(dialog);
                        FormDriver.Get<TextBox>(dialog, "textBoxFolderName").Text = name;
                        FormDriver.Click(dialog, "menuItemAdd_Click");
                    },
                    Modal.Ok(Resources.MainForm_CreateFolderFail));
            }

            // The failed add must not create a second folder with that name.
            Assert.Single(library.Root.Subfolders, f => f.Name == name);
        }
    }
}
