/*
 * Checks that SetTrim followed by GetTrim returns the same pixel frame. Also checks that
 * FixToRatio reaches the requested ratio in picture pixels without moving the top-left or leaving
 * the picture.
 */
using System.Drawing;
using Xunit;

namespace alviDor.Tests
{
	public class GImageObjTests
	{
		[Fact]
		public void SetTrimThenGetTrimGivesTheFrameBack()
		{
			var image = new GImageObj(new Bitmap(30, 20));
			Rectangle baseRect = new Rectangle(21, 8, 557, 371);
			Rectangle frame = new Rectangle(118, 31, 301, 197);

			image.SetTrim(baseRect, frame);

			Assert.Equal(frame, image.GetTrim(baseRect));
		}

		[Theory]
		[InlineData(2.0f)]		// 横長: 高さを縮める
		[InlineData(0.5f)]		// 縦長: 幅を縮める
		public void FixToRatioGivesTheRatioInPicturePixels(float ratio)
		{
			var image = new GImageObj(new Bitmap(1200, 800));
			// This trim is 600x640 pixels (ratio 0.9375), so ratios 2.0 and 0.5 take opposite
			// branches of FixToRatio.
			image.TrimRect = new RectangleF(10, 10, 50, 80);

			image.FixToRatio(ratio);

			RectangleF trim = image.TrimRect;
			float width = 1200 * trim.Width / 100;
			float height = 800 * trim.Height / 100;
			Assert.Equal(ratio, width / height, 3);
			Assert.Equal(new PointF(10, 10), trim.Location);
			Assert.True(trim.Right <= 100 && trim.Bottom <= 100);
		}
	}
}
