using System.Windows.Forms;
using ElraZo;
using Xunit;

namespace Tests
{
    public class ElraZoTests
    {
        [Fact]
        public void StartListsFontsAndShowsTheDefaultRange()
        {
            using (Form1 form = new Form1())
            {
                Assert.NotEmpty(Ui.Get<ComboBox>(form, "cmbBxFontName").Items);
                string sample = Ui.Get<Label>(form, "lblTextSample").Text;
                Assert.StartsWith("  ! \" # $ %", sample);
                Assert.EndsWith("} ~  ", sample);
                Assert.Contains("&&", sample);
            }
        }
    }
}
