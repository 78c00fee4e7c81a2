/*
 * Lets the user drag a crop frame over a scaled working copy of an image, and on apply copies the
 * result back into the source image object. On load and on resize, CalcDrawSize builds newBitMap
 * to fit the picture box and maps its stored trim to the on-screen frame MoveFrameRect inside the
 * image area BaseFrameRect. Mouse down picks a handle, mouse move resizes or moves the frame
 * through CheckSize, and mouse up stores the frame back as the copy's trim with SetTrim. With
 * FixToSheet on, the frame keeps the paper aspect ratio and shows grid lines for the sheet counts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace alviDor
{
	/// <summary>
	/// trimming の概要の説明です。
	/// </summary>
	public class TrimmingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button button_Reset;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.CheckBox checkBox_FixToSheet;
		// 必要なデザイナ変数です。
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Source image set by the caller; only the apply button writes into it, and Load builds
		/// nothing while it is null.
		/// </summary>
		public GImageObj orgBitMap = null;
		/// <summary>
		/// Working copy scaled to the window; all trim edits go here first.
		/// </summary>
		public GImageObj newBitMap = null;

		public RectangleF OrgTrimRect = new RectangleF(0, 0, 100, 100);
		public float PaperWidth = 0;		// 用紙幅 mm単位
		public float PaperHeight = 0;		// 用紙高さ mm単位
		public int	PaperNum_Hor = 1;		// 1用紙あたりの数
		public int	PaperNum_Ver = 1;		// 1用紙あたりの数
		public bool FixToSheet = false;		// 設定枚数に合わせる

		/// <summary>
		/// PaperWidth / PaperHeight, e.g. 150 by 100 mm gives 1.5; CheckSize and FitToSheet hold
		/// the frame to it.
		/// </summary>
		float AspectRatio;						// アスペクト比

		/// <summary>
		/// Picture box bounds less the margin; only its width and height are used, as the area the
		/// image may fill.
		/// </summary>
		Rectangle MaxFrameRect;					// フレーム最大サイズ
		/// <summary>
		/// Where the scaled image sits, in picture box client coordinates; the frame is clamped to
		/// it.
		/// </summary>
		Rectangle BaseFrameRect;				// トリミングフレーム初期サイズ
		Rectangle MoveFrameRect;				// トリミングフレームサイズ

		/// <summary>
		/// -1 while no drag is active; otherwise the Utils.CheckHandle index, where 0, 2, 6 and 8
		/// are corners, 4 is move, and other values leave the frame alone.
		/// </summary>
		int MoveHandle = -1;
		/// <summary>
		/// Last mouse position, used only for the delta in the move case.
		/// </summary>
		Point PrevPos = new Point(0, 0);

		/// <summary>
		/// Margin in pixels between the picture box edge and the image area.
		/// </summary>
		static int space = 8;

		public TrimmingForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrimmingForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.button_Reset = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.button_OK = new System.Windows.Forms.Button();
			this.checkBox_FixToSheet = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Location = new System.Drawing.Point(13, 13);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(599, 387);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			// 
			// button_Reset
			// 
			this.button_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.button_Reset.Location = new System.Drawing.Point(13, 406);
			this.button_Reset.Name = "button_Reset";
			this.button_Reset.Size = new System.Drawing.Size(75, 23);
			this.button_Reset.TabIndex = 2;
			this.button_Reset.Text = "リセット";
            this.button_Reset.UseVisualStyleBackColor = true;
			this.button_Reset.Click += new System.EventHandler(this.button_Reset_Click);
			// 
			// button_Cancel
			// 
			this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_Cancel.Location = new System.Drawing.Point(537, 406);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(75, 23);
			this.button_Cancel.TabIndex = 1;
			this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			// 
			// button_OK
			// 
			this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_OK.Location = new System.Drawing.Point(456, 406);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(75, 23);
			this.button_OK.TabIndex = 0;
			this.button_OK.Text = "適用";
            this.button_OK.UseVisualStyleBackColor = true;
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			// 
			// checkBox_FixToSheet
			// 
			this.checkBox_FixToSheet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
			this.checkBox_FixToSheet.AutoSize = true;
			this.checkBox_FixToSheet.Location = new System.Drawing.Point(251, 410);
			this.checkBox_FixToSheet.Name = "checkBox_FixToSheet";
            this.checkBox_FixToSheet.Size = new System.Drawing.Size(122, 16);
			this.checkBox_FixToSheet.TabIndex = 3;
			this.checkBox_FixToSheet.Text = "設定枚数に合わせる";
            this.checkBox_FixToSheet.UseVisualStyleBackColor = true;
			this.checkBox_FixToSheet.CheckedChanged += new System.EventHandler(this.checkBox_FixToSheet_CheckedChanged);
			// 
			// TrimmingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 441);
			this.Controls.Add(this.checkBox_FixToSheet);
			this.Controls.Add(this.button_Reset);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.pictureBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "TrimmingForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "トリミング";
			this.Load += new System.EventHandler(this.TrimmingForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TrimmingForm_KeyDown);
			this.Resize += new System.EventHandler(this.TrimmingForm_Resize);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void TrimmingForm_Load(object sender, System.EventArgs e)
		{
			if (orgBitMap == null)
			{
				return;
			}

			// A zero paper size falls back to the image's pixel size, so the ratio becomes the
			// image's own.
			if (PaperWidth == 0 || PaperHeight == 0)
			{
				PaperWidth = orgBitMap.curImage.Width;
				PaperHeight = orgBitMap.curImage.Height;
			}
			AspectRatio = PaperWidth / PaperHeight;

			// false builds a fresh copy from orgBitMap's parameters instead of keeping a trim.
			CalcDrawSize(false);

			// Set only once the working copy and the ratio exist, as checking fits the frame to them.
			checkBox_FixToSheet.Checked = FixToSheet;
		}

		private void TrimmingForm_Resize(object sender, System.EventArgs e)
		{
			// A minimized window leaves no useful picture box size, so the copy is not rebuilt.
			if (this.WindowState == FormWindowState.Minimized)
			{
				return;
			}
			if (orgBitMap == null)
			{
				return;
			}

			// true keeps the current trim while the copy is rescaled to the new size.
			CalcDrawSize(true);
			pictureBox1.Invalidate();
		}

		// ビットマップサイズ取得
		private void CalcDrawSize(bool KeepTrim)
		{
			// Bounds is in form coordinates, but only the size matters here, since BaseFrameRect
			// re-adds the margin itself.
			MaxFrameRect = pictureBox1.Bounds;
			MaxFrameRect.Inflate(-space, -space);

			int nWidth = MaxFrameRect.Width;
			int nHeight = MaxFrameRect.Height;

			// The larger shrink factor wins so both sides fit, e.g. 2000x1000 into 583x371 gives
			// shrinkX about 3.43 and shrinkY about 2.70, so about 583x291; smaller images keep
			// their natural size and are never enlarged.
			if ((orgBitMap.curImage.Width > nWidth) || (orgBitMap.curImage.Height > nHeight))
			{
				//元画像がウィンドウ幅より大きかったら縮小
				float shrinkX	= (float)orgBitMap.curImage.Width / nWidth;
				float shrinkY	= (float)orgBitMap.curImage.Height / nHeight;
				float shrink = (shrinkX > shrinkY) ? shrinkX : shrinkY;
				nWidth = (int)(orgBitMap.curImage.Width / shrink);
				nHeight = (int)(orgBitMap.curImage.Height / shrink);
			}
			else
			{
				nWidth = orgBitMap.curImage.Width;
				nHeight = orgBitMap.curImage.Height;
			}

			if (KeepTrim == false)
			{
				// Scaled bitmap plus orgBitMap's parameters, which give GetTrim below its starting
				// trim.
				newBitMap = new GImageObj(new Bitmap(orgBitMap.curImage , nWidth , nHeight));
				newBitMap.UpdateParam(orgBitMap);
			}
			else
			{
				// The trim is saved before the old copy is replaced, and the old bitmap is
				// disposed.
				RectangleF trim = newBitMap.TrimRect;
				newBitMap.curImage.Dispose();
				newBitMap = new GImageObj(new Bitmap(orgBitMap.curImage , nWidth , nHeight));
				newBitMap.TrimRect = trim;
			}

			// Centres the image in the area, matching where Paint draws it.
			BaseFrameRect = new Rectangle(space + (MaxFrameRect.Width-nWidth)/2, space + (MaxFrameRect.Height-nHeight)/2, nWidth, nHeight);

			// Turns the stored trim into pixels relative to the image area.
			MoveFrameRect = newBitMap.GetTrim(BaseFrameRect);
		}

		private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(SystemColors.ControlLight);

			if (newBitMap != null)
			{
				// Drawn centred at its own size, which lines it up with BaseFrameRect.
				Size imageSize = newBitMap.curImage.Size;
				e.Graphics.DrawImage(newBitMap.curImage, (pictureBox1.Width-imageSize.Width)/2, (pictureBox1.Height-imageSize.Height)/2, imageSize.Width, imageSize.Height);
			}

			// 設定枚数に合わせたときのトリミングフレームの分割ラインを描画
			if (FixToSheet == true)
			{
				// Each division line is drawn 3 px gray, then 1 px white on top, so it shows on
				// light and dark images; e.g. PaperNum_Hor 3 on a 300 px frame puts lines at
				// Left+100 and Left+200.
				Pen p = new Pen(Color.Gray, 3);

				//用紙割りの表示
				for (int i = 1; i < PaperNum_Hor; i++) 
				{
					g.DrawLine(p, 
						MoveFrameRect.Left + (i * MoveFrameRect.Width / PaperNum_Hor), 
						MoveFrameRect.Top, 
						MoveFrameRect.Left + (i * MoveFrameRect.Width / PaperNum_Hor), 
						MoveFrameRect.Bottom);
				}
				for (int i = 1; i < PaperNum_Ver; i++) 
				{
					g.DrawLine(p, 
						MoveFrameRect.Left, 
						MoveFrameRect.Top + (i * MoveFrameRect.Height / PaperNum_Ver),
						MoveFrameRect.Right,
						MoveFrameRect.Top + (i * MoveFrameRect.Height / PaperNum_Ver));
				}

				p.Dispose();
				p = new Pen(Color.White, 1);
				for (int i = 1; i < PaperNum_Hor; i++) 
				{
					g.DrawLine(p, 
						MoveFrameRect.Left + (i * MoveFrameRect.Width / PaperNum_Hor), 
						MoveFrameRect.Top, 
						MoveFrameRect.Left + (i * MoveFrameRect.Width / PaperNum_Hor), 
						MoveFrameRect.Bottom);
				}
				for (int i = 1; i < PaperNum_Ver; i++) 
				{
					g.DrawLine(p, 
						MoveFrameRect.Left, 
						MoveFrameRect.Top + (i * MoveFrameRect.Height / PaperNum_Ver), 
						MoveFrameRect.Right, 
						MoveFrameRect.Top + (i * MoveFrameRect.Height / PaperNum_Ver));
				}
				p.Dispose();
			}
			// The frame and its handles are drawn last so they sit above the grid.
			Utils.DrawSelection(g, MoveFrameRect, true);
		}

		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// Records which handle was grabbed and where the drag started.
				MoveHandle = Utils.CheckHandle(e.Location, MoveFrameRect);
				PrevPos = e.Location;
			}
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// With no drag, only the hover cursor is updated.
			int cursorHandle = MoveHandle;
			if(MoveHandle == -1)
			{
				cursorHandle = Utils.CheckHandle(e.Location, MoveFrameRect);
			}
			else
			{
				// The mouse point is passed through Utils.CheckPoint with the image area before
				// use.
				Point NewPos = Utils.CheckPoint(e.Location, BaseFrameRect);

				switch(MoveHandle)
				{
					// 左上
					case 0:
					{
						// The bottom-right corner stays fixed; CheckSize adjusts the size from it,
						// the dragged corner is recomputed, and the change applies only if that
						// corner lies in the image area.
						Size MoveSize = CheckSize(MoveFrameRect.Right - NewPos.X, MoveFrameRect.Bottom - NewPos.Y);
						NewPos.X = MoveFrameRect.Right - MoveSize.Width;
						NewPos.Y = MoveFrameRect.Bottom - MoveSize.Height;
						if(BaseFrameRect.X <= NewPos.X && NewPos.X < BaseFrameRect.Right &&
							BaseFrameRect.Y <= NewPos.Y && NewPos.Y < BaseFrameRect.Bottom)
						{
							// Height and Width are set from the old Bottom and Right before Y and
							// X move; reversing the order would shift the fixed edge.
							MoveFrameRect.Height = MoveFrameRect.Bottom - NewPos.Y;
							MoveFrameRect.Y = NewPos.Y;
							MoveFrameRect.Width = MoveFrameRect.Right - NewPos.X;
							MoveFrameRect.X = NewPos.X;
						}

						break;
					}
					// 右上
					case 2:
					{
						// Left and bottom edges stay fixed while the top-right corner follows the
						// mouse.
						Size MoveSize = CheckSize(NewPos.X - MoveFrameRect.Left, MoveFrameRect.Bottom - NewPos.Y);
						NewPos.X = MoveFrameRect.Left + MoveSize.Width;
						NewPos.Y = MoveFrameRect.Bottom - MoveSize.Height;
						if(BaseFrameRect.X <= NewPos.X && NewPos.X < BaseFrameRect.Right &&
							BaseFrameRect.Y <= NewPos.Y && NewPos.Y < BaseFrameRect.Bottom)
						{
							MoveFrameRect.Height = MoveFrameRect.Bottom - NewPos.Y;
							MoveFrameRect.Y = NewPos.Y;
							MoveFrameRect.Width = NewPos.X - MoveFrameRect.Left ;
						}
						break;
					}
					// 左下
					case 6:
					{
						// Right and top edges stay fixed while the bottom-left corner follows the
						// mouse.
						Size MoveSize = CheckSize(MoveFrameRect.Right - NewPos.X, NewPos.Y - MoveFrameRect.Top);
						NewPos.X = MoveFrameRect.Right - MoveSize.Width;
						NewPos.Y = MoveFrameRect.Top + MoveSize.Height;
						if(BaseFrameRect.X <= NewPos.X && NewPos.X < BaseFrameRect.Right &&
							BaseFrameRect.Y <= NewPos.Y && NewPos.Y < BaseFrameRect.Bottom)
						{
							MoveFrameRect.Height = NewPos.Y - MoveFrameRect.Top;
							MoveFrameRect.Width = MoveFrameRect.Right - NewPos.X;
							MoveFrameRect.X = NewPos.X;
						}
						break;
					}
					// 右下
					case 8:
					{
						// The top-left corner stays fixed, so only the size changes.
						Size MoveSize = CheckSize(NewPos.X - MoveFrameRect.Left, NewPos.Y - MoveFrameRect.Top);
						NewPos.X = MoveFrameRect.Left + MoveSize.Width;
						NewPos.Y = MoveFrameRect.Top + MoveSize.Height;
						if(BaseFrameRect.X <= NewPos.X && NewPos.X < BaseFrameRect.Right &&
							BaseFrameRect.Y <= NewPos.Y && NewPos.Y < BaseFrameRect.Bottom)
						{
							MoveFrameRect.Height = NewPos.Y - MoveFrameRect.Top;
							MoveFrameRect.Width = NewPos.X - MoveFrameRect.Left ;
						}
						break;
					}
					// 移動
					case 4:
					{
						// Moves by the delta since the last event, then pushes the frame back
						// inside the image area on each axis.
						int offsetX = e.X - PrevPos.X;
						int offsetY = e.Y - PrevPos.Y;

						MoveFrameRect.Offset(offsetX, offsetY);

						if(MoveFrameRect.Left < BaseFrameRect.Left)
						{
							MoveFrameRect.Offset(BaseFrameRect.Left - MoveFrameRect.Left, 0);
						}
						else if(MoveFrameRect.Right > BaseFrameRect.Right)
						{
							MoveFrameRect.Offset(BaseFrameRect.Right - MoveFrameRect.Right, 0);
						}
						if(MoveFrameRect.Top < BaseFrameRect.Top)
						{
							MoveFrameRect.Offset(0, BaseFrameRect.Top - MoveFrameRect.Top);
						}
						else if(MoveFrameRect.Bottom > BaseFrameRect.Bottom)
						{
							MoveFrameRect.Offset(0, BaseFrameRect.Bottom - MoveFrameRect.Bottom);
						}
						PrevPos = e.Location;
						break;
					}
				}
				pictureBox1.Invalidate();
			}

			// マウスカーソルの変更
			this.Cursor = Utils.GetCursors(cursorHandle);
		}

		/// <summary>
		/// Adjusts a requested frame size, returning at least 16 px per side.
		/// </summary>
		private Size CheckSize(int Width, int Height)
		{
			Size retSize = new Size(Width, Height);

			if (FixToSheet == true)
			{
				//縦横の比率で必要な分大きく
				float cAspectRatio = (float)Width / Height;
				// With the ratio on, the short side grows to match, e.g. ratio 1.5 turns 100x100
				// into 150x100 and 300x100 into 300x200.
				if (AspectRatio > cAspectRatio)
				{
					retSize.Width = (int)(Height * AspectRatio);
				}
				else
				{
					retSize.Height = (int)(Width / AspectRatio);
				}
			}
			else
			{
				// 最小サイズ設定
				if (Width > Height)
				{
					// Without the ratio, the short side is at least a twentieth of the long side
					// plus one, e.g. 400x10 becomes 400x21.
					if (Height < ((Width / 20) + 1))
					{
						retSize.Height = (Width / 20) + 1;
					}
				}
				else
				{
					if (Width < ((Height / 20) + 1))
					{
						retSize.Width = (Height / 20) + 1;
					}
				}
			}

			if (retSize.Width < 16)
			{
				retSize.Width = 16;
			}
			if (retSize.Height < 16)
			{
				retSize.Height = 16;
			}

			return (retSize);
		}

		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(MoveHandle != -1)
			{
				MoveHandle = -1;
				// Commits the dragged frame as the copy's trim, in proportion to the image area.
				newBitMap.SetTrim(BaseFrameRect, MoveFrameRect);
				pictureBox1.Invalidate();
			}
		}

		private void button_Reset_Click(object sender, System.EventArgs e)
		{
			// Reset gives the largest ratio frame with the ratio on, or the full image with it
			// off.
			if (FixToSheet == true)
			{
				FitToSheet();
				newBitMap.SetTrim(BaseFrameRect, MoveFrameRect);
			}
			else
			{
				newBitMap.TrimRect = new RectangleF(0, 0, 100, 100);
				MoveFrameRect = newBitMap.GetTrim(BaseFrameRect);
			}
			pictureBox1.Invalidate();
		}

		private void button_OK_Click(object sender, System.EventArgs e)
		{
			// Copies the working copy's parameters into the source; nothing reaches it before
			// this.
			orgBitMap.UpdateParam(newBitMap);
			if (FixToSheet == true)
			{
				orgBitMap.FixToRatio(AspectRatio);
			}

			// When shown with ShowDialog, setting DialogResult closes the form.
			this.DialogResult = DialogResult.OK;
		}

		private void button_Cancel_Click(object sender, System.EventArgs e)
		{
			// Closes without copying, so orgBitMap keeps its earlier settings.
			Close();
		}

		private void checkBox_FixToSheet_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking keeps the current frame and only drops the ratio and grid.
			FixToSheet = checkBox_FixToSheet.Checked;
			if (FixToSheet == true)
			{
				FitToSheet();

				newBitMap.SetTrim(BaseFrameRect, MoveFrameRect);
			}
			pictureBox1.Invalidate();
		}

		/// <summary>
		///	トリミングフレームを 設定枚数のアスペクト比であわせる
		/// </summary>
		private void FitToSheet()
		{
			// Starts from the whole image at its top-left and trims the side too long for the
			// ratio, e.g. 400x300 at ratio 1.0 gives width 300, so 300x300.
			MoveFrameRect = BaseFrameRect;
			int nWidth;
			int nHeight;

			//縦横の比率で必要な分大きく
			nWidth = (int)(BaseFrameRect.Height * AspectRatio);
			nHeight = (int)(BaseFrameRect.Width / AspectRatio);

			if(nWidth <= BaseFrameRect.Width)
			{
				MoveFrameRect.Width = nWidth;
			}
			else
			{
				MoveFrameRect.Height = nHeight;
			}
		}

		private void TrimmingForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				try
				{
					// The help page is found relative to the program folder; any failure to open
					// it shows an error box.
					string TargetFile = Application.StartupPath + @"\help\html\screenDsc\trimming.html";
					System.Diagnostics.Process.Start(TargetFile);
				}
				catch
				{
					MessageBox.Show("ヘルプを表示できません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else if (e.KeyCode == Keys.Escape)
			{
				Close();
				return;
			}
			else if (e.KeyCode == Keys.Return)
			{
				// Return also closes without applying; only the apply button copies the trim back.
				Close();
			}
		}
	}
}
