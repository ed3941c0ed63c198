/*
 * Exercises editing the shared library through the main form: renaming, moving and deleting
 * folders, devices and sequences, and saving and reading the library back. Each test first adds
 * its own folder under the shared root with MakeFolder, using a name from FoldersTests.Unique.
 * Most tests then open a MainForm, point its LibraryBox at that folder, select an item and fire
 * menu handlers by name through FormDriver. Modal.Answer answers, in order, the dialogs and
 * message boxes those handlers open. The library itself is checked afterwards, often after the
 * form is disposed.
 */
using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.UI;
using Xunit;

namespace MobileMonitor.Tests
{
    public class LibraryEditTests
    {
        /// <summary>A new folder in the root holding folders A (with A/Inner) and B, a device and a sequence.</summary>
        internal static Folder MakeFolder(out Device device, out Sequence sequence)
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            string name = FoldersTests.Unique("Edit");
            library.AddFolder(name, library.Root);
            // AddFolder takes a name and does not hand back the folder, so the folder is found
            // again by that name; Single throws if the name matches no folder or several.
            Folder folder = library.Root.Subfolders.Single(f => f.Name == name);
            library.AddFolder("A", folder);
            library.AddFolder("B", folder);
            // Subfolders[0] is A because A was added before B; the other tests rely on this order,
            // with A first and B second.
            library.AddFolder("Inner", folder.Subfolders[0]);
            // The device's LocalName is overwritten with Door, which the save test reads back.
            device = Cameras.First;
            device.LocalName = "Door";
            library.AddDevice(device, folder);
            sequence = new Sequence { Name = "Tour" };
            library.AddSequence(sequence, folder);
            return folder;
        }

        /// <summary>
        /// Drives one rename as a user would: the Rename menu puts the box into renaming mode, the
        /// new name is typed into its name box, and Save commits it. A message box that Save opens
        /// must be answered by a caller that wraps this in Modal.Answer.
        /// </summary>
        private static void Rename(MainForm form, LibraryBox box, string name)
        {
            FormDriver.Click(form, "menuItemRename_Click");
            Assert.True(box.Renaming);
            FormDriver.Get<TextBox>(box, "textBoxChangeName").Text = name;
            FormDriver.Click(form, "menuItemSave_Click");
        }

        [Fact]
        public void RenameChangesAFolderADeviceAndASequenceButRefusesASiblingFoldersName()
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            Device device;
            Sequence sequence;
            Folder folder = MakeFolder(out device, out sequence);

            using (MainForm form = new MainForm())
            {
                form.Show();
                LibraryBox box = FormDriver.Get<LibraryBox>(form, "libraryBox");
                // The box shows the test folder, so the names A, B, Door and Tour selected below
                // are the ones MakeFolder made.
                box.SetDirectory(folder);

                FoldersTests.Select(box, "A");
                // A becomes C and keeps its place, which is why the final check expects C before
                // B.
                Rename(form, box, "C");
                // The hidden name box kept the focus and the keys, and took them back at the
                // list's Focus() that a tap or a closed dialog makes; the list keeps them now.
                Assert.False(FormDriver.Get<TextBox>(box, "textBoxChangeName").Focused);
                Assert.True(box.ContainsFocus);
                // Showing and closing a second form takes the focus away and brings it back, as a
                // closed dialog does; the Focus() call that follows stands for the list's own
                // refocus.
                using (Form dialog = new Form())
                {
                    dialog.Show();
                }
                box.Focus();
                Assert.False(FormDriver.Get<TextBox>(box, "textBoxChangeName").Focused);
                FoldersTests.Select(box, c => c is Device);
                Rename(form, box, "Front door");
                FoldersTests.Select(box, c => c is Sequence);
                Rename(form, box, "Patrol");

                FoldersTests.Select(box, "C");
                // Renaming C to B clashes with its sibling B, so Save shows the not-unique
                // message, which is answered with OK. The box then leaves renaming mode and C
                // keeps its name.
                Modal.Answer(() => Rename(form, box, "B"),
                    Modal.Ok(Resources.LibraryBox_Rename_NotUniqueName));
                Assert.False(box.Renaming);
            }

            // These checks run after the form is disposed, so the renames must have reached the
            // library and not only the list.
            Assert.Equal(new[] { "C", "B" }, folder.Subfolders.Select(f => f.Name));
            Assert.Equal("Front door", library.FindDevice(device.DatabaseId).LocalName);
            Assert.Equal("Patrol", library.FindSequence(sequence.Id).Name);
        }

        /// <summary>Sets the destination as the path link's picker does, then picks Move.</summary>
        private static void Pick(Form move, Folder destination)
        {
            // The private destinationFolder field is set by reflection instead of through the
            // picker; if the field were renamed, GetField would return null and this step would
            // throw.
            move.GetType().GetField("destinationFolder", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(move, destination);
            FormDriver.Click(move, "menuItemMove_Click");
        }

        [Fact]
        public void MoveTakesADeviceToThePickedFolderButNotAFolderIntoItsOwnSubfolder()
        {
            Device device;
            Sequence sequence;
            Folder folder = MakeFolder(out device, out sequence);
            // a is A and b is B, in the order MakeFolder added them.
            Folder a = folder.Subfolders[0], b = folder.Subfolders[1];

            using (MainForm form = new MainForm())
            {

                LibraryBox box = FormDriver.Get<LibraryBox>(form, "libraryBox");
                box.SetDirectory(folder);

                FoldersTests.Select(box, c => c is Device);
                // The Move dialog is the only step: B is picked, and the device leaves the current
                // folder and the list.
                Modal.Answer(() => FormDriver.Click(form, "menuItemMove_Click"),
                    move => Pick(move, b));
                Assert.Equal(new[] { device.DatabaseId }, b.Devices);
                Assert.Empty(folder.Devices);
                Assert.DoesNotContain(box.Items, item => item.Contents is Device);

                FoldersTests.Select(box, "A");
                // Moving A into its own subfolder Inner must fail. The steps pick Inner,
                // acknowledge the error message and then cancel the Move dialog, which is still
                // open; A stays under the test folder.
                Modal.Answer(() => FormDriver.Click(form, "menuItemMove_Click"),
                    move => Pick(move, a.Subfolders[0]),
                    Modal.Ok(Resources.MoveItemForm_Error_Move),
                    move => FormDriver.Click(move, "menuItemCancel_Click"));
                Assert.Same(folder, a.Parent);
            }
        }

        [Fact]
        public void DeleteAsksFirstAndAFolderGoesWithWhatItHolds()
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            Device device;
            Sequence sequence;
            Folder folder = MakeFolder(out device, out sequence);
            // A sequence outside the folder that holds its camera
            Sequence round = new Sequence { Name = "Round" };
            // round holds the camera but lives in the root, so deleting the folder must also clear
            // this reference.
            round.Devices.Add(device.DatabaseId);
            library.AddSequence(round, library.Root);

            using (MainForm form = new MainForm())
            {

                LibraryBox box = FormDriver.Get<LibraryBox>(form, "libraryBox");
                // There is no SetDirectory here: the box starts at the root, where the test folder
                // is listed under its unique name.
                FoldersTests.Select(box, folder.Name);
                // Answering No to the confirmation leaves the folder where it was.
                Modal.Answer(() => FormDriver.Click(form, "menuItemDelete_Click"), message => Modal.Press(message, "No"));
                Assert.Contains(folder, library.Root.Subfolders);

                FoldersTests.Select(box, folder.Name);
                Modal.Answer(() => FormDriver.Click(form, "menuItemDelete_Click"), message => Modal.Press(message, "Yes"));
                Assert.DoesNotContain(folder, library.Root.Subfolders);
                Assert.DoesNotContain(box.Items, item => item.Contents is Folder && ((Folder)item.Contents).Name == folder.Name);
            }

            // Deleting the folder removed the device and the sequence it held from the library,
            // and took the device's id out of round.
            Assert.Null(library.FindDevice(device.DatabaseId));
            Assert.Null(library.FindSequence(sequence.Id));
            Assert.Empty(library.FindSequence(round.Id).Devices);
            // round sits in the shared root, so it is removed to leave the library as the test
            // found it.
            library.RemoveSequence(round, library.Root);
        }

        [Fact]
        public void LibraryIsSavedAndReadBackWithItsFoldersDevicesAndSequences()
        {
            Device device;
            Sequence sequence;
            Folder folder = MakeFolder(out device, out sequence);
            // Save writes the whole shared library. The folder is looked up in the loaded copy by
            // its name, and the tree MakeFolder built is checked: A holding Inner, then B, Door
            // and Tour.
            ServiceMgr.Instance.Library.Save();

            DeviceDatabase read = DeviceDatabase.Load();
            Folder readFolder = read.Root.Subfolders.Single(f => f.Name == folder.Name);
            Assert.Equal(new[] { "A", "B" }, readFolder.Subfolders.Select(f => f.Name));
            Assert.Equal("Inner", readFolder.Subfolders[0].Subfolders.Single().Name);
            Assert.Equal("Door", read.FindDevice(readFolder.Devices.Single()).LocalName);
            Assert.Equal("Tour", read.FindSequence(readFolder.Sequences.Single()).Name);
        }
    }
}
