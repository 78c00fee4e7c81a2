/*
 * Tests that a WM_COPYDATA message carrying a file path makes the main window open that picture.
 * Also holds helpers reused by the other test classes: one saves a blank PNG of a given size to a
 * temp file, another calls non-public instance methods by reflection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace alviDor.Tests
{
	public class FormMainTests
	{
		// 指定サイズの画像を一時ファイルに保存してパスを返す
		internal static string SavePicture(int width, int height)
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
			using (var bmp = new Bitmap(width, height))
			{
				bmp.Save(path, ImageFormat.Png);
			}
			return path;
		}

		// 保護されたメンバーをフォームの実際の型で呼び出す
		internal static void CallProtected(object target, string name, params object[] args)
		{
			MethodInfo method = null;
			// Walks up from the runtime type because GetMethod with NonPublic does not return
			// private members declared on base classes. If no type declares the name, the walk
			// reaches null and throws.
			for (Type type = target.GetType(); method == null; type = type.BaseType)
			{
				method = type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
			}
			method.Invoke(target, args);
		}

		[Fact]
		public void CopyDataMessageOpensThatPicture()
		{
			string path = SavePicture(200, 100);
			// WindowProcess.SendString と同じ形で組み立てる
			var copyData = new WindowProcess.COPYDATASTRUCT();
			copyData.dwData = IntPtr.Zero;
			copyData.lpData = path;
			// The byte count is for UTF-16 text, two bytes per character.
			copyData.cbData = path.Length * 2;
			IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WindowProcess.COPYDATASTRUCT)));
			// The marshalled string in lpData is released by DestroyStructure in the finally
			// block, before the block itself is freed.
			Marshal.StructureToPtr(copyData, lParam, false);
			try
			{
				using (var form = new FormMain())
				{
					Message m = Message.Create(form.Handle, WindowProcess.WM_COPYDATA, IntPtr.Zero, lParam);
					// Reading form.Handle creates the window handle, and WndProc is called
					// directly instead of posting a message.
					CallProtected(form, "WndProc", m);

					Assert.NotNull(form.mainBitMap);
					Assert.Equal(new Size(200, 100), form.mainBitMap.curImage.Size);
				}
			}
			finally
			{
				Marshal.DestroyStructure(lParam, typeof(WindowProcess.COPYDATASTRUCT));
				Marshal.FreeHGlobal(lParam);
			}
		}
	}
}
