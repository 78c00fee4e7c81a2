using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace alviDor
{
	/// <summary>
	/// メイン画面です。画像を開き、トリミングした部分をプレビューします。
	/// </summary>
	public class FormMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox_Preview;
		private System.Windows.Forms.Button button_Open;
		private System.Windows.Forms.OpenFileDialog openFileDialog_Image;
		// 必要なデザイナ変数です。
		private System.ComponentModel.IContainer components = null;

		public GImageObj mainBitMap = null;		// 開いている画像

		public FormMain()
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
			this.pictureBox_Preview = new System.Windows.Forms.PictureBox();
			this.button_Open = new System.Windows.Forms.Button();
			this.openFileDialog_Image = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox_Preview
			// 
			this.pictureBox_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox_Preview.BackColor = System.Drawing.SystemColors.ControlLight;
			this.pictureBox_Preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox_Preview.Location = new System.Drawing.Point(13, 42);
			this.pictureBox_Preview.Name = "pictureBox_Preview";
			this.pictureBox_Preview.Size = new System.Drawing.Size(599, 387);
			this.pictureBox_Preview.TabIndex = 1;
			this.pictureBox_Preview.TabStop = false;
			this.pictureBox_Preview.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Preview_Paint);
			this.pictureBox_Preview.Resize += new System.EventHandler(this.pictureBox_Preview_Resize);
			// 
			// button_Open
			// 
			this.button_Open.Location = new System.Drawing.Point(13, 12);
			this.button_Open.Name = "button_Open";
			this.button_Open.Size = new System.Drawing.Size(75, 23);
			this.button_Open.TabIndex = 0;
			this.button_Open.Text = "開く...";
            this.button_Open.UseVisualStyleBackColor = true;
			this.button_Open.Click += new System.EventHandler(this.button_Open_Click);
			// 
			// openFileDialog_Image
			// 
			this.openFileDialog_Image.Filter = "画像ファイル|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff|すべてのファイル|*.*";
			this.openFileDialog_Image.Title = "画像を開く";
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 441);
			this.Controls.Add(this.button_Open);
			this.Controls.Add(this.pictureBox_Preview);
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "画像の割り付け";
			this.Load += new System.EventHandler(this.FormMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FormMain_Load(object sender, System.EventArgs e)
		{
			// コマンドライン引数の 1 つ目を開く
			string[] cmds = Environment.GetCommandLineArgs();
			if (cmds.Length > 1)
			{
				OpenImage(cmds[1]);
			}
		}

		/// <summary>
		/// 2 つ目に起動したものから WM_COPYDATA で送られた画像を開く
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WindowProcess.WM_COPYDATA)
			{
				string path = WindowProcess.ReceiveString(m);
				if (path != null)
				{
					OpenImage(path);
				}
			}
			base.WndProc(ref m);
		}

		private void OpenImage(string fileName)
		{
			try
			{
				mainBitMap = new GImageObj(new Bitmap(fileName));
			}
			catch
			{
				MessageBox.Show("画像を開けません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			pictureBox_Preview.Invalidate();
		}

		private void button_Open_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog_Image.ShowDialog(this) == DialogResult.OK)
			{
				OpenImage(openFileDialog_Image.FileName);
			}
		}

		// トリミングした部分を枠いっぱいに縦横比を保って描画
		private void pictureBox_Preview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (mainBitMap == null)
			{
				return;
			}

			Rectangle src = mainBitMap.GetTrim(new Rectangle(Point.Empty, mainBitMap.curImage.Size));
			Size area = pictureBox_Preview.ClientSize;
			float scale = Math.Min((float)area.Width / src.Width, (float)area.Height / src.Height);
			int nWidth = (int)(src.Width * scale);
			int nHeight = (int)(src.Height * scale);
			Rectangle dest = new Rectangle((area.Width - nWidth) / 2, (area.Height - nHeight) / 2, nWidth, nHeight);
			e.Graphics.DrawImage(mainBitMap.curImage, dest, src, GraphicsUnit.Pixel);
		}

		private void pictureBox_Preview_Resize(object sender, System.EventArgs e)
		{
			pictureBox_Preview.Invalidate();
		}
	}
}
