/*
 * Drives the trimming dialog from the main window using a blank image: the paper list,
 * fit-to-sheet with two sheets across, a corner drag, and cancel. ClickAndDrive clicks a button
 * whose handler blocks in a modal dialog. A timer ticking inside that dialog's message loop finds
 * the dialog, runs the test's steps and closes it if still open, letting the click return.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace alviDor.Tests
{
	public class TrimmingTests
	{
		// exe と同じフォルダの用紙情報ファイル (プログラムが読むもの)
		static FormManage LoadShippedPapers()
		{
			var manage = new FormManage();
			// This is the same FormInfo.xml, beside the assembly, that the FormMain constructor
			// reads.
			manage.LoadFromXML(Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "FormInfo.xml"));
			return manage;
		}

		/// <summary>
		/// button を押し、開いたモーダル画面 T を drive で操作する。操作後に開いたままなら閉じる。
		/// drive が閉じたかどうかを返す。
		/// </summary>
		internal static bool ClickAndDrive<T>(Button button, Action<T> drive) where T : Form
		{
			Exception failure = null;
			bool shown = false;
			bool closed = false;
			bool closedByDrive = false;
			// This is the Windows Forms timer, so Tick runs on the UI thread inside the modal
			// dialog's message loop.
			var timer = new Timer();
			timer.Interval = 20;
			timer.Tick += (s, e) =>
			{
				foreach (Form open in Application.OpenForms)
				{
					T dialog = open as T;
					if (dialog != null && dialog.Visible)
					{
						// Stopping first means drive runs only once, even if it takes longer than
						// the interval.
						timer.Stop();
						shown = true;
						// Records a close so that closedByDrive can report whether drive itself
						// closed the dialog.
						dialog.FormClosed += (s2, e2) => closed = true;
						try
						{
							drive(dialog);
						}
						catch (Exception ex)
						{
							failure = ex;
						}
						finally
						{
							closedByDrive = closed;
							// A modal dialog whose DialogResult is set ends on its own, so Close
							// is needed only when drive neither closed it nor set a result.
							if (!closed && dialog.DialogResult == DialogResult.None)
							{
								dialog.Close();
							}
						}
						return;
					}
				}
			};
			// 画面の中で起きた例外はエラー画面を出さずに記録する
			System.Threading.ThreadExceptionEventHandler onError = (s, e) => failure = failure ?? e.Exception;
			Application.ThreadException += onError;
			timer.Start();
			// Returns only after the modal dialog has ended, since ShowDialog runs its own message
			// loop.
			FormMainTests.CallProtected(button, "OnClick", EventArgs.Empty);
			timer.Dispose();
			Application.ThreadException -= onError;
			if (failure != null)
			{
				throw new Exception("dialog step failed", failure);
			}
			// If the handler returned without showing a dialog, for example with no image open,
			// shown stays false and this fails.
			Assert.True(shown, typeof(T).Name + " was not shown");
			return closedByDrive;
		}

		static FormMain OpenMainWith(int width, int height)
		{
			var form = new FormMain();
			form.mainBitMap = new GImageObj(new Bitmap(width, height));
			return form;
		}

		internal static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches only direct children by Name; a missing name gives null.
			return (T)parent.Controls[name];
		}

		[Fact]
		public void MainWindowListsEachShippedPaper()
		{
			FormManage papers = LoadShippedPapers();
			Assert.NotEmpty(papers.FormInfo.FormList);

			using (var form = new FormMain())
			{
				ComboBox list = Find<ComboBox>(form, "comboBox_Paper");
				Assert.Equal(papers.FormInfo.FormList.Count, list.Items.Count);
				for (int i = 0; i < list.Items.Count; i++)
				{
					Assert.Equal(papers.GetPaperName(i), list.Items[i]);
				}
				Assert.Equal(0, list.SelectedIndex);
			}
		}

		[Fact]
		public void FitToSheetsThenApplyGivesThePapersTotalShape()
		{
			FormData paper = LoadShippedPapers().FormInfo.FormList[0];
			using (FormMain form = OpenMainWith(400, 300))
			{
				// Two sheets across, so the expected ratio is PrintWidth * 2 / PrintHeight; for
				// example 190 by 277 gives 380 / 277, about 1.372.
				Find<NumericUpDown>(form, "numericUpDown_Hor").Value = 2;
				Button trimming = Find<Button>(form, "button_Trimming");

				ClickAndDrive<TrimmingForm>(trimming, dialog =>
				{
					Find<CheckBox>(dialog, "checkBox_FixToSheet").Checked = true;
					Find<Button>(dialog, "button_OK").PerformClick();
				});
				// 2 回目は前回の選択 (合わせる) で開く
				ClickAndDrive<TrimmingForm>(trimming, dialog =>
				{
					Assert.True(Find<CheckBox>(dialog, "checkBox_FixToSheet").Checked);
					Find<Button>(dialog, "button_OK").PerformClick();
				});

				RectangleF trim = form.mainBitMap.TrimRect;
				float width = 400 * trim.Width / 100;
				float height = 300 * trim.Height / 100;
				Assert.Equal(paper.PrintWidth * 2 / paper.PrintHeight, width / height, 3);
				Assert.True(form.FixToSheet);
			}
		}

		// 右下の角を左上へドラッグする
		static void DragBottomRightCorner(TrimmingForm dialog)
		{
			PictureBox box = Find<PictureBox>(dialog, "pictureBox1");
			// Reads the dialog's private frame rectangle to find where the corner lies inside the
			// picture box.
			var frame = (Rectangle)typeof(TrimmingForm).GetField("MoveFrameRect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
			// Presses exactly on the bottom-right corner, then drags 60 pixels left and 40 up
			// before releasing.
			FormMainTests.CallProtected(box, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, frame.Right, frame.Bottom, 0));
			FormMainTests.CallProtected(box, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, frame.Right - 60, frame.Bottom - 40, 0));
			FormMainTests.CallProtected(box, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, frame.Right - 60, frame.Bottom - 40, 0));
		}

		[Fact]
		public void CornerDragThenApplyChangesTheTrim()
		{
			using (FormMain form = OpenMainWith(400, 300))
			{
				ClickAndDrive<TrimmingForm>(Find<Button>(form, "button_Trimming"), dialog =>
				{
					DragBottomRightCorner(dialog);
					Find<Button>(dialog, "button_OK").PerformClick();
				});

				RectangleF trim = form.mainBitMap.TrimRect;
				// Dragging the bottom-right corner leaves the top-left at the origin.
				Assert.Equal(new PointF(0, 0), trim.Location);
				Assert.True(trim.Width < 100 && trim.Height < 100);
			}
		}

		[Fact]
		public void CancelLeavesTheTrimUnchanged()
		{
			using (FormMain form = OpenMainWith(400, 300))
			{
				ClickAndDrive<TrimmingForm>(Find<Button>(form, "button_Trimming"), dialog =>
				{
					DragBottomRightCorner(dialog);
					Find<CheckBox>(dialog, "checkBox_FixToSheet").Checked = true;
					Find<Button>(dialog, "button_Cancel").PerformClick();
				});

				// Despite the drag and the ticked box, Cancel leaves the default full trim and the
				// earlier fit choice.
				Assert.Equal(new RectangleF(0, 0, 100, 100), form.mainBitMap.TrimRect);
				Assert.False(form.FixToSheet);
			}
		}
	}
}
