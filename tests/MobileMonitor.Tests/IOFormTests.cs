/*
 * Tests the I/O form and the IoCGI client. The theory opens an IOForm on a camera added to the
 * library by FormDriver.LibraryCamera and runs its script inside the dialog's modal loop. After
 * each command it uses Until to pump messages until the menu is enabled again. The fact plays a
 * minimal HTTP device on a loopback listener. It checks that answers without "=" yield nothing and
 * still leave a connection for the next poll.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.UI;
using Xunit;
using static MobileMonitor.Tests.FormDriver;

namespace MobileMonitor.Tests
{
    public class IOFormTests
    {
        /// <summary>Camera 1 answers HTTP API 2 (input.cgi, output.cgi), camera 2 API 3 (port.cgi).</summary>
        [Theory]
        [InlineData(1, 1, 1)]
        [InlineData(2, 2, 2)]
        public void ListsPortsAndTogglesAnOutputButNotAnInput(int number, int inputs, int outputs)
        {
            using (IOForm form = new IOForm { Device = LibraryCamera(number) })
            {
                ListView list = Get<ListView>(form, "listViewIO");
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                // State takes its argument as a sub-item index, so it returns one column across
                // every item: 0 holds the port kind and 2 its state.
                string[] State(int row) => list.Items.Cast<ListViewItem>().Select(item => item.SubItems[row].Text).ToArray();
                RunModal(form, form.ShowDialog, delegate
                {
                    // Waits up to Until's 10 seconds for all inputs + outputs rows to be listed
                    // and the menu to be enabled.
                    Assert.True(Until(() => list.Items.Count == inputs + outputs && menu.Enabled));
                    // Inputs are listed before outputs.
                    Assert.Equal(Enumerable.Repeat(Resources.Input, inputs).Concat(Enumerable.Repeat(Resources.Output, outputs)), State(0));
                    Assert.All(State(2), state => Assert.Equal(Resources.Inactive, state));

                    // Row 0 is always an input, since inputs is at least 1 and inputs come first.
                    // Toggling it must leave the menu enabled at once, with no wait.
                    list.Items[0].Selected = true;
                    Click(form, "menuItemToggleOutput_Click");
                    Assert.True(menu.Enabled);

                    // The last row is an output. For camera 2 (2 inputs, 2 outputs), last = 3.
                    int last = inputs + outputs - 1;
                    list.Items[0].Selected = false;
                    list.Items[last].Selected = true;
                    Click(form, "menuItemToggleOutput_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(Resources.Active, State(2)[last]);
                    // The second toggle turns the output back off. Refresh then rereads every
                    // port, and all must be inactive, so the camera ends as it started.
                    Click(form, "menuItemToggleOutput_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Click(form, "menuItemRefresh_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.All(State(2), state => Assert.Equal(Resources.Inactive, state));
                });
            }
        }

        /// <summary>
        /// A device answering a line without "=" is not read, and its connection is released: after
        /// two such answers, as many as the connections to one host, the next poll still reaches it.
        /// </summary>
        [Fact]
        public void AnAnswerWithoutAnEqualsSignLeavesTheNextPollItsConnection()
        {
            // Port 0 lets the system choose a free port, which is read back for the camera below.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread device = new Thread(() =>
            {
                try
                {
                    // Each answer serves one connection, in order, one per poll. The first two
                    // lack "=".
                    foreach (string answer in new[] { "1 active", "1 active", "1=active" })
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            StreamReader request = new StreamReader(stream, Encoding.ASCII);
                            // Skips the request's header lines up to the blank line that ends
                            // them.
                            while (request.ReadLine() != "") { }
                            // Content-Length counts the answer plus its CRLF, e.g. "1=active"
                            // gives 8 + 2 = 10. Each connection is closed after its one reply.
                            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: "
                                + (answer.Length + 2) + "\r\n\r\n" + answer + "\r\n");
                            stream.Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (SocketException)
                {
                    // The listener stopped before the last poll came
                }
            });
            // A background thread cannot keep the process alive if it is left waiting in
            // AcceptTcpClient.
            device.IsBackground = true;
            device.Start();
            // API version 3 with one input matches the single-line answers served above.
            Device camera = new Device { Address = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port, SerialNumber = "02AA000000F1", HttpApiVersion = 3, NumberOfInputs = 1 };
            try
            {
                // Each of the first two polls gets a line without "=" and must return nothing. The
                // third must still connect and read port 1 as active, giving { true }.
                Assert.Empty(ServiceMgr.Instance.IoCGI.GetActiveState(camera));
                Assert.Empty(ServiceMgr.Instance.IoCGI.GetActiveState(camera));
                Assert.Equal(new[] { true }, ServiceMgr.Instance.IoCGI.GetActiveState(camera));
            }
            finally
            {
                // Stopping the listener makes a pending AcceptTcpClient throw the SocketException
                // the thread catches.
                listener.Stop();
            }
        }
    }
}
