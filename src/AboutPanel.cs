namespace IP9258
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// AboutPanel の概要の説明です。
	/// </summary>
	public class AboutPanel : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AboutPanel()
		{
			//
			// Windows フォーム デザイナにより必要です。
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

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutPanel));
			this.button1 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.Location = new System.Drawing.Point(85, 95);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 29);
			this.button1.TabIndex = 0;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(220, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "IP9258 制御プログラム";
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label2.Location = new System.Drawing.Point(12, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(220, 37);
			this.label2.TabIndex = 2;
			this.label2.Text = "Copyright(C)  2017\r\n    ixdelio  All Rights Reserved\r\n";
			// 
			// AboutPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8, 15);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(244, 136);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutPanel";
			this.Text = "About";
			this.Load += new System.EventHandler(this.AboutPanel_Load);
			this.ResumeLayout(false);

		}

		private void AboutPanel_Load(object sender, System.EventArgs e)
		{
			string s;

			//表示文字列を作る
			s = label1.Text;
			// The version is appended here rather than in the designer text, so the title label
			// reads its designer text plus " Ver.1.01". Each new instance appends it once, on its
			// own Load.
			s += " Ver." + "1.01";

			//ラベルに表示
			label1.Text = s;
		}

		//OKボタン
		private void button1_Click(object sender, System.EventArgs e)
		{
			//閉じる
			this.Close();
		}
	}
}
