using System.Drawing;
using System.Windows.Forms;
using Xunit;
using FlashImg = VELRENIASerFlashImg.VELRENIASerFlashImg;

namespace Tests
{
    public class VELRENIASerFlashImgTests
    {
        [Fact]
        public void StartShowsTheEmptyList()
        {
            using (FlashImg form = new FlashImg())
            {
                Assert.Equal("Add", Ui.Get<Button>(form, "btnAdd").Text);
                Assert.Equal("Remove", Ui.Get<Button>(form, "btnRemove").Text);
                Assert.Equal("Export", Ui.Get<Button>(form, "btnExport").Text);
                Assert.Equal("Export and Flash", Ui.Get<CheckBox>(form, "checkBox1").Text);
                Assert.False(Ui.Get<TextBox>(form, "tbPath").Enabled);
                ListView list = Ui.Get<ListView>(form, "listView1");
                Assert.Empty(list.Items);
                Assert.Equal(new[] { "Fonts", "Images", "Wrong type" }, new[] { list.Groups[0].Header, list.Groups[1].Header, list.Groups[2].Header });
                Assert.Equal("0x00000000", Ui.Get<Label>(form, "lblOutputSize").Text);
            }
        }
    }
}
