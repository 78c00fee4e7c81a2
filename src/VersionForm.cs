/*
 * Shows the version dialog over a stretched background image, with a button that opens a
 * version-check web page for the running build and F1, Escape and Return key handling.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace alviDor
{
	/// <summary>
	/// version の概要の説明です。
	/// </summary>
	public class VersionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button_web;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label_Version;

		public VersionForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		private void button_web_Click(object sender, System.EventArgs e)
		{
			// Reads the product version from the file of the running assembly.
			System.Diagnostics.FileVersionInfo info = 
                System.Diagnostics.FileVersionInfo.GetVersionInfo(
                System.Reflection.Assembly.GetExecutingAssembly().Location);
			string versionGuideURL =
				"http://www.labelmaker.example/apl/versionguide/index.php?ver="
				+ info.ProductVersion.ToString()
				+ "&sender=norsarix";

			// Process.Start hands the address to the system's default handler, usually the
			// browser.
			System.Diagnostics.Process.Start(versionGuideURL);
		}

		/// <summary>
		/// KeyPreview lets the form see these keys before the focused control.
		/// </summary>
		private void VersionForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				try
				{
					// The help index is found relative to the program folder; any failure to open
					// it shows an error box.
					string TargetFile = Application.StartupPath + @"\help\index.html";
					System.Diagnostics.Process.Start( TargetFile );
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
				Close();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionForm));
			this.button_web = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label_Version = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// button_web
			// 
			this.button_web.BackColor = System.Drawing.SystemColors.Control;
			this.button_web.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.button_web.Location = new System.Drawing.Point(129, 206);
			this.button_web.Name = "button_web";
			this.button_web.Size = new System.Drawing.Size(181, 25);
			this.button_web.TabIndex = 0;
			this.button_web.Text = "最新バージョンを確認";
            this.button_web.UseVisualStyleBackColor = false;
			this.button_web.Click += new System.EventHandler(this.button_web_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = global::alviDor.Properties.Resources.Version;
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(438, 306);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// label_Version
			// 
			this.label_Version.AutoSize = true;
			this.label_Version.BackColor = System.Drawing.Color.White;
            this.label_Version.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label_Version.Location = new System.Drawing.Point(345, 173);
			this.label_Version.Name = "label_Version";
			this.label_Version.Size = new System.Drawing.Size(70, 12);
			this.label_Version.TabIndex = 2;
			this.label_Version.Text = "Version 1.1.0";
			// 
			// VersionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(438, 306);
			this.Controls.Add(this.label_Version);
			this.Controls.Add(this.button_web);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "VersionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VersionForm_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
