/*
 * Checks the main assembly's product version, then opens the version dialog, checks its picture
 * size and confirms Escape closes it.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace alviDor.Tests
{
	public class VersionTests
	{
		[Fact]
		public void VersionCommandShowsThePictureAndEscapeCloses()
		{
			Assert.Equal("1.1.0", FileVersionInfo.GetVersionInfo(typeof(FormMain).Assembly.Location).ProductVersion);

			using (var form = new FormMain())
			{
				bool closedByEscape = TrimmingTests.ClickAndDrive<VersionForm>(TrimmingTests.Find<Button>(form, "button_Version"), dialog =>
				{
					Image picture = TrimmingTests.Find<PictureBox>(dialog, "pictureBox1").BackgroundImage;
					Assert.Equal(new Size(438, 306), picture.Size);

					// OnKeyDown is called directly; ClickAndDrive returns true only if this step
					// closed the dialog.
					FormMainTests.CallProtected(dialog, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				});
				Assert.True(closedByEscape);
			}
		}
	}
}
