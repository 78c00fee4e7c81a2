/*
 * Checks CheckHandle on a 100x50 rectangle at (10,10): corners within 3 pixels give 0, 2, 6 or 8,
 * the inside gives 4, and other points give -1.
 */
using System.Drawing;
using Xunit;

namespace alviDor.Tests
{
	public class UtilsTests
	{
		[Theory]
		[InlineData(10, 10, 0)]		// 左上
		[InlineData(113, 7, 2)]		// 右上 (3 ピクセル以内)
		[InlineData(7, 60, 6)]		// 左下
		[InlineData(110, 63, 8)]	// 右下
		[InlineData(50, 30, 4)]		// 内側
		[InlineData(50, 10, -1)]	// 角から離れた辺
		[InlineData(114, 30, -1)]	// 外側
		public void CheckHandleFindsCornersAndInside(int x, int y, int expected)
		{
			Assert.Equal(expected, Utils.CheckHandle(new Point(x, y), new Rectangle(10, 10, 100, 50)));
		}
	}
}
