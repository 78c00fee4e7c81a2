/*
 * Pairs a bitmap with a trim rectangle stored as percentages, so one trim maps onto any base
 * rectangle. GetTrim and SetTrim convert between those percentages and pixel rectangles.
 * FixToRatio narrows the trim to a pixel width-to-height ratio.
 */
using System;
using System.Drawing;

namespace alviDor
{
	/// <summary>
	/// 画像とそのトリミング範囲。TrimRect は画像に対する百分率で、トリミングなしは (0, 0, 100, 100)。
	/// </summary>
	public class GImageObj
	{
		public Bitmap curImage = null;
		public RectangleF TrimRect = new RectangleF(0, 0, 100, 100);

		public GImageObj(Bitmap image)
		{
			curImage = image;
		}

		// 他の画像のトリミング範囲を引き継ぐ
		public void UpdateParam(GImageObj other)
		{
			TrimRect = other.TrimRect;
		}

		/// <summary>
		/// トリミング範囲を baseRect 内の矩形で返す
		/// </summary>
		public Rectangle GetTrim(Rectangle baseRect)
		{
			// Each value is rounded separately. Example: base (0,0,400,300) with TrimRect
			// (10,20,50,50) gives (40,60,200,150).
			return new Rectangle(
				baseRect.X + (int)Math.Round(baseRect.Width * TrimRect.X / 100),
				baseRect.Y + (int)Math.Round(baseRect.Height * TrimRect.Y / 100),
				(int)Math.Round(baseRect.Width * TrimRect.Width / 100),
				(int)Math.Round(baseRect.Height * TrimRect.Height / 100));
		}

		/// <summary>
		/// baseRect 内の frame をトリミング範囲にする (GetTrim の逆)
		/// </summary>
		public void SetTrim(Rectangle baseRect, Rectangle frame)
		{
			// Percentages are kept as floats, so GetTrim with the same baseRect rounds back to
			// this frame, as the tests check.
			TrimRect = new RectangleF(
				(frame.X - baseRect.X) * 100f / baseRect.Width,
				(frame.Y - baseRect.Y) * 100f / baseRect.Height,
				frame.Width * 100f / baseRect.Width,
				frame.Height * 100f / baseRect.Height);
		}

		/// <summary>
		/// 画像のピクセルで 幅 / 高さ = ratio になるよう、長い方の辺を縮める。左上は動かさない。
		/// </summary>
		public void FixToRatio(float ratio)
		{
			float width = curImage.Width * TrimRect.Width / 100;
			float height = curImage.Height * TrimRect.Height / 100;

			// Example: on a 1200x800 image, a 50x80 percent trim is 600x640 px (ratio 0.9375). For
			// ratio 2 the height becomes 300 px (37.5 percent). For ratio 0.5 the width becomes
			// 320 px (about 26.7 percent). Only one side shrinks, so the trim stays inside its old
			// bounds.
			if (width / height > ratio)
			{
				TrimRect.Width = height * ratio * 100 / curImage.Width;
			}
			else
			{
				TrimRect.Height = width / ratio * 100 / curImage.Height;
			}
		}
	}
}
