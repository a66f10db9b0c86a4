/*
 * Checks that a channel editor for the single loaded receiver opens with an icon and fills its
 * receiver label and frequency box from the 144 to 148 MHz band.
 */
using System.Windows.Forms;
using Xunit;

namespace Gazelle.Tests
{
    public class ChannelEditorTests
    {
        [Fact]
        public void OpensWithItsResourcesAndShowsTheReceiverRange()
        {
            Receiver rx = new Receiver();
            rx.LoadBands(TestData.Band(144000000, 148000000), 1);
            // The editor reads the static receiver list, so it has to be set before the editor is
            // constructed.
            Gazelle.Receivers = new Receiver[] { rx };
            Gazelle.NumberOfReceivers = 1;

            using (ChannelEditor editor = new ChannelEditor(1, 1))
            {
                editor.Show();
                Assert.NotNull(editor.Icon);
                Assert.Equal("Rx # 1 , Slot # 0 , Range : 144.00-148.00 MHz", TestData.Find<Label>(editor, "lReceiver").Text);
                Assert.Equal("144.0000", TestData.Find<TextBox>(editor, "tbFrequency").Text);
                editor.Close();
            }
        }
    }
}
