/*
 * Main window: it loads a paper list from FormInfo.xml beside the executable into the paper combo
 * box and opens an image into mainBitMap. The image can come from the first command-line argument,
 * the open dialog or a path sent in a WM_COPYDATA message. The trimming button passes that image
 * to a trimming dialog along with the sheet counts, the chosen paper's total print size and the
 * last fit-to-sheet choice. On OK the form keeps the dialog's fit choice and repaints. The preview
 * draws only the trimmed part of the image, scaled to fit and centred.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace alviDor
{
	/// <summary>
	/// メイン画面です。画像を開き、用紙と枚数を選んでトリミングし、トリミングした部分をプレビューします。
	/// バージョン情報も開きます。
	/// </summary>
	public class FormMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox_Preview;
		private System.Windows.Forms.Button button_Open;
		private System.Windows.Forms.OpenFileDialog openFileDialog_Image;
		private System.Windows.Forms.Label label_Paper;
		private System.Windows.Forms.ComboBox comboBox_Paper;
		private System.Windows.Forms.Label label_Hor;
		private System.Windows.Forms.NumericUpDown numericUpDown_Hor;
		private System.Windows.Forms.Label label_Ver;
		private System.Windows.Forms.NumericUpDown numericUpDown_Ver;
		private System.Windows.Forms.Button button_Trimming;
		private System.Windows.Forms.Button button_Version;
		// 必要なデザイナ変数です。
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The same object is given to the trimming dialog as orgBitMap, so the preview draws
		/// whatever TrimRect it holds once the dialog returns.
		/// </summary>
		public GImageObj mainBitMap = null;		// 開いている画像
		/// <summary>
		/// Seeds each new trimming dialog and is updated only when that dialog returns OK, so a
		/// cancel keeps the earlier choice.
		/// </summary>
		public bool FixToSheet = false;			// 設定枚数に合わせる (トリミングで最後に選んだもの)

		FormManage formManage = new FormManage();	// 用紙情報

		public FormMain()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// exe と同じフォルダの用紙情報ファイルを読み込み、用紙の一覧を作る
			string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// The tests show that LoadFromXML keeps the existing list when the file is missing, so
			// here the list stays empty and the combo box gets no items.
			formManage.LoadFromXML(Path.Combine(exeFolder, "FormInfo.xml"));
			for (int i = 0; i < formManage.FormInfo.FormList.Count; i++)
			{
				comboBox_Paper.Items.Add(formManage.GetPaperName(i));
			}
			// Setting SelectedIndex to 0 on an empty combo box throws, so a paper is selected only
			// when at least one was loaded.
			if (comboBox_Paper.Items.Count > 0)
			{
				comboBox_Paper.SelectedIndex = 0;
			}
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
			this.label_Paper = new System.Windows.Forms.Label();
			this.comboBox_Paper = new System.Windows.Forms.ComboBox();
			this.label_Hor = new System.Windows.Forms.Label();
			this.numericUpDown_Hor = new System.Windows.Forms.NumericUpDown();
			this.label_Ver = new System.Windows.Forms.Label();
			this.numericUpDown_Ver = new System.Windows.Forms.NumericUpDown();
			this.button_Trimming = new System.Windows.Forms.Button();
			this.button_Version = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Hor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Ver)).BeginInit();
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
			this.pictureBox_Preview.TabIndex = 9;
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
			// label_Paper
			// 
			this.label_Paper.AutoSize = true;
			this.label_Paper.Location = new System.Drawing.Point(96, 17);
			this.label_Paper.Name = "label_Paper";
			this.label_Paper.Size = new System.Drawing.Size(29, 12);
			this.label_Paper.TabIndex = 1;
			this.label_Paper.Text = "用紙";
			// 
			// comboBox_Paper
			// 
			this.comboBox_Paper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Paper.Location = new System.Drawing.Point(128, 13);
			this.comboBox_Paper.Name = "comboBox_Paper";
			this.comboBox_Paper.Size = new System.Drawing.Size(160, 20);
			this.comboBox_Paper.TabIndex = 2;
			// 
			// label_Hor
			// 
			this.label_Hor.AutoSize = true;
			this.label_Hor.Location = new System.Drawing.Point(296, 17);
			this.label_Hor.Name = "label_Hor";
			this.label_Hor.Size = new System.Drawing.Size(17, 12);
			this.label_Hor.TabIndex = 3;
			this.label_Hor.Text = "横";
			// 
			// numericUpDown_Hor
			// 
			this.numericUpDown_Hor.Location = new System.Drawing.Point(314, 13);
			this.numericUpDown_Hor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDown_Hor.Name = "numericUpDown_Hor";
			this.numericUpDown_Hor.Size = new System.Drawing.Size(44, 19);
			this.numericUpDown_Hor.TabIndex = 4;
			this.numericUpDown_Hor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label_Ver
			// 
			this.label_Ver.AutoSize = true;
			this.label_Ver.Location = new System.Drawing.Point(366, 17);
			this.label_Ver.Name = "label_Ver";
			this.label_Ver.Size = new System.Drawing.Size(17, 12);
			this.label_Ver.TabIndex = 5;
			this.label_Ver.Text = "縦";
			// 
			// numericUpDown_Ver
			// 
			this.numericUpDown_Ver.Location = new System.Drawing.Point(384, 13);
			this.numericUpDown_Ver.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDown_Ver.Name = "numericUpDown_Ver";
			this.numericUpDown_Ver.Size = new System.Drawing.Size(44, 19);
			this.numericUpDown_Ver.TabIndex = 6;
			this.numericUpDown_Ver.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// button_Trimming
			// 
			this.button_Trimming.Location = new System.Drawing.Point(440, 12);
			this.button_Trimming.Name = "button_Trimming";
			this.button_Trimming.Size = new System.Drawing.Size(75, 23);
			this.button_Trimming.TabIndex = 7;
			this.button_Trimming.Text = "トリミング";
            this.button_Trimming.UseVisualStyleBackColor = true;
			this.button_Trimming.Click += new System.EventHandler(this.button_Trimming_Click);
			// 
			// button_Version
			// 
			this.button_Version.Location = new System.Drawing.Point(521, 12);
			this.button_Version.Name = "button_Version";
			this.button_Version.Size = new System.Drawing.Size(90, 23);
			this.button_Version.TabIndex = 8;
			this.button_Version.Text = "バージョン情報";
            this.button_Version.UseVisualStyleBackColor = true;
			this.button_Version.Click += new System.EventHandler(this.button_Version_Click);
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 441);
			this.Controls.Add(this.button_Version);
			this.Controls.Add(this.button_Trimming);
			this.Controls.Add(this.numericUpDown_Ver);
			this.Controls.Add(this.label_Ver);
			this.Controls.Add(this.numericUpDown_Hor);
			this.Controls.Add(this.label_Hor);
			this.Controls.Add(this.comboBox_Paper);
			this.Controls.Add(this.label_Paper);
			this.Controls.Add(this.button_Open);
			this.Controls.Add(this.pictureBox_Preview);
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "画像の割り付け";
			this.Load += new System.EventHandler(this.FormMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Hor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Ver)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void FormMain_Load(object sender, System.EventArgs e)
		{
			// コマンドライン引数の 1 つ目を開く
			string[] cmds = Environment.GetCommandLineArgs();
			// Index 0 holds the program's own path, so the first user argument is at index 1; any
			// further arguments are ignored.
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
			// Other messages skip this branch; base.WndProc still runs for every message,
			// including WM_COPYDATA after the image is opened.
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
				// The field is replaced only if the Bitmap constructor succeeds, so on failure the
				// previous image stays and the preview is still invalidated.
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

		/// <summary>
		/// 選んだ用紙と枚数を合わせた印刷範囲の形でトリミング画面を開く
		/// </summary>
		private void button_Trimming_Click(object sender, System.EventArgs e)
		{
			// With no image open, the button does nothing.
			if (mainBitMap == null)
			{
				return;
			}

			TrimmingForm form = new TrimmingForm();
			form.orgBitMap = mainBitMap;
			form.PaperNum_Hor = (int)numericUpDown_Hor.Value;
			form.PaperNum_Ver = (int)numericUpDown_Ver.Value;
			form.FixToSheet = FixToSheet;

			// 用紙を選んでいなければ 0 のまま (画像の縦横比になる)
			int idx = formManage.GetPaperIdx(comboBox_Paper.Text);
			// GetPaperIdx returns -1 when the combo text matches no paper. Example: a paper
			// printing 190 by 277 with 2 across and 1 down gives PaperWidth 380 and PaperHeight
			// 277.
			if (idx != -1)
			{
				FormData paper = formManage.FormInfo.FormList[idx];
				form.PaperWidth = paper.PrintWidth * form.PaperNum_Hor;
				form.PaperHeight = paper.PrintHeight * form.PaperNum_Ver;
			}

			if (form.ShowDialog(this) == DialogResult.OK)
			{
				FixToSheet = form.FixToSheet;
				pictureBox_Preview.Invalidate();
			}
			// The dialog is disposed whether it returned OK or not.
			form.Dispose();
		}

		private void button_Version_Click(object sender, System.EventArgs e)
		{
			VersionForm form = new VersionForm();
			form.ShowDialog(this);
			form.Dispose();
		}

		// トリミングした部分を枠いっぱいに縦横比を保って描画
		private void pictureBox_Preview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (mainBitMap == null)
			{
				return;
			}

			// Converts the percentage trim into image pixels. Example: a 400x300 image with trim
			// (0,0,50,100) gives src 200x300. In a 599x387 client, scale is min(2.995, 1.29) =
			// 1.29, giving 258x387 drawn at x = (599-258)/2 = 170.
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
			// The fitted size depends on the client size, so any resize needs a repaint.
			pictureBox_Preview.Invalidate();
		}
	}
}
