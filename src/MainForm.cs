/*
 * Lets the user edit connection settings and four outlet names, read or switch the device's four
 * power ports, and save the settings. On load the text boxes are filled from MyProfile, and Save
 * copies them back. Every device action goes through Connect. Connect applies the current address
 * and credentials to the shared IPCtrl, runs the request on the UI thread behind a MesgBox,
 * reports any exception, then redraws the four checkboxes from power. Bulk reads and writes
 * replace power as a whole; single-port writes update one field of it.
 */
namespace IP9258
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// IP9258 制御プログラムのメイン画面です。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxIP;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxUser;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxPass;
		/// <summary>
		/// textBoxPort1 to textBoxPort4 only carry the outlet names loaded from and saved to the
		/// profile; nothing here sends them to the device.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxPort1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.TextBox textBoxPort2;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.TextBox textBoxPort3;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.TextBox textBoxPort4;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.Button buttonRead;
		private System.Windows.Forms.Button buttonAllOn;
		private System.Windows.Forms.Button buttonAllOff;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonAbout;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private MyProfile	profile	= new MyProfile();
		/// <summary>
		/// One IPCtrl serves every request, and Connect rewrites its address and user each time, so
		/// edited fields take effect without saving.
		/// </summary>
		private IPCtrl		ipctrl	= new IPCtrl();
		//最後に機器から得たポート状態
		private s_Power		power	= new s_Power();

		public MainForm()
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
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxIP = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxUser = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxPass = new System.Windows.Forms.TextBox();
			this.textBoxPort1 = new System.Windows.Forms.TextBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.textBoxPort2 = new System.Windows.Forms.TextBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.textBoxPort3 = new System.Windows.Forms.TextBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.textBoxPort4 = new System.Windows.Forms.TextBox();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.buttonRead = new System.Windows.Forms.Button();
			this.buttonAllOn = new System.Windows.Forms.Button();
			this.buttonAllOff = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonAbout = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "IPアドレス";
			// 
			// textBoxIP
			// 
			this.textBoxIP.Location = new System.Drawing.Point(110, 12);
			this.textBoxIP.Name = "textBoxIP";
			this.textBoxIP.Size = new System.Drawing.Size(160, 22);
			this.textBoxIP.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(90, 22);
			this.label2.TabIndex = 2;
			this.label2.Text = "ポート";
			// 
			// textBoxPort
			// 
			this.textBoxPort.Location = new System.Drawing.Point(110, 42);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Size = new System.Drawing.Size(160, 22);
			this.textBoxPort.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 75);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 22);
			this.label3.TabIndex = 4;
			this.label3.Text = "ユーザーID";
			// 
			// textBoxUser
			// 
			this.textBoxUser.Location = new System.Drawing.Point(110, 72);
			this.textBoxUser.Name = "textBoxUser";
			this.textBoxUser.Size = new System.Drawing.Size(160, 22);
			this.textBoxUser.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 105);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(90, 22);
			this.label4.TabIndex = 6;
			this.label4.Text = "パスワード";
			// 
			// textBoxPass
			// 
			this.textBoxPass.Location = new System.Drawing.Point(110, 102);
			this.textBoxPass.Name = "textBoxPass";
			this.textBoxPass.PasswordChar = '*';
			this.textBoxPass.Size = new System.Drawing.Size(160, 22);
			this.textBoxPass.TabIndex = 7;
			// 
			// textBoxPort1
			// 
			this.textBoxPort1.Location = new System.Drawing.Point(12, 140);
			this.textBoxPort1.Name = "textBoxPort1";
			this.textBoxPort1.Size = new System.Drawing.Size(190, 22);
			this.textBoxPort1.TabIndex = 8;
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(210, 140);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(60, 22);
			this.checkBox1.TabIndex = 9;
			this.checkBox1.Text = "ON";
			this.checkBox1.Click += new System.EventHandler(this.checkBox1_Click);
			// 
			// textBoxPort2
			// 
			this.textBoxPort2.Location = new System.Drawing.Point(12, 170);
			this.textBoxPort2.Name = "textBoxPort2";
			this.textBoxPort2.Size = new System.Drawing.Size(190, 22);
			this.textBoxPort2.TabIndex = 10;
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(210, 170);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(60, 22);
			this.checkBox2.TabIndex = 11;
			this.checkBox2.Text = "ON";
			this.checkBox2.Click += new System.EventHandler(this.checkBox2_Click);
			// 
			// textBoxPort3
			// 
			this.textBoxPort3.Location = new System.Drawing.Point(12, 200);
			this.textBoxPort3.Name = "textBoxPort3";
			this.textBoxPort3.Size = new System.Drawing.Size(190, 22);
			this.textBoxPort3.TabIndex = 12;
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point(210, 200);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(60, 22);
			this.checkBox3.TabIndex = 13;
			this.checkBox3.Text = "ON";
			this.checkBox3.Click += new System.EventHandler(this.checkBox3_Click);
			// 
			// textBoxPort4
			// 
			this.textBoxPort4.Location = new System.Drawing.Point(12, 230);
			this.textBoxPort4.Name = "textBoxPort4";
			this.textBoxPort4.Size = new System.Drawing.Size(190, 22);
			this.textBoxPort4.TabIndex = 14;
			// 
			// checkBox4
			// 
			this.checkBox4.Location = new System.Drawing.Point(210, 230);
			this.checkBox4.Name = "checkBox4";
			this.checkBox4.Size = new System.Drawing.Size(60, 22);
			this.checkBox4.TabIndex = 15;
			this.checkBox4.Text = "ON";
			this.checkBox4.Click += new System.EventHandler(this.checkBox4_Click);
			// 
			// buttonRead
			// 
			this.buttonRead.Location = new System.Drawing.Point(290, 12);
			this.buttonRead.Name = "buttonRead";
			this.buttonRead.Size = new System.Drawing.Size(110, 29);
			this.buttonRead.TabIndex = 16;
			this.buttonRead.Text = "読込";
			this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);
			// 
			// buttonAllOn
			// 
			this.buttonAllOn.Location = new System.Drawing.Point(290, 48);
			this.buttonAllOn.Name = "buttonAllOn";
			this.buttonAllOn.Size = new System.Drawing.Size(110, 29);
			this.buttonAllOn.TabIndex = 17;
			this.buttonAllOn.Text = "全ON";
			this.buttonAllOn.Click += new System.EventHandler(this.buttonAllOn_Click);
			// 
			// buttonAllOff
			// 
			this.buttonAllOff.Location = new System.Drawing.Point(290, 84);
			this.buttonAllOff.Name = "buttonAllOff";
			this.buttonAllOff.Size = new System.Drawing.Size(110, 29);
			this.buttonAllOff.TabIndex = 18;
			this.buttonAllOff.Text = "全OFF";
			this.buttonAllOff.Click += new System.EventHandler(this.buttonAllOff_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(290, 120);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(110, 29);
			this.buttonSave.TabIndex = 19;
			this.buttonSave.Text = "設定保存";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonAbout
			// 
			this.buttonAbout.Location = new System.Drawing.Point(290, 156);
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.Size = new System.Drawing.Size(110, 29);
			this.buttonAbout.TabIndex = 20;
			this.buttonAbout.Text = "バージョン情報";
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8, 15);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(412, 262);
			this.Controls.Add(this.buttonAbout);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonAllOff);
			this.Controls.Add(this.buttonAllOn);
			this.Controls.Add(this.buttonRead);
			this.Controls.Add(this.checkBox4);
			this.Controls.Add(this.textBoxPort4);
			this.Controls.Add(this.checkBox3);
			this.Controls.Add(this.textBoxPort3);
			this.Controls.Add(this.checkBox2);
			this.Controls.Add(this.textBoxPort2);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.textBoxPort1);
			this.Controls.Add(this.textBoxPass);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textBoxUser);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxPort);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxIP);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "IP9258 制御プログラム";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			//プロフィールを読み込む(ファイルが無ければ初期値)
			profile.ReadProfile();

			textBoxIP.Text		= profile.IPAddress;
			textBoxPort.Text	= profile.IPPort;
			textBoxUser.Text	= profile.UserID;
			textBoxPass.Text	= profile.Password;
			textBoxPort1.Text	= profile.Port1;
			textBoxPort2.Text	= profile.Port2;
			textBoxPort3.Text	= profile.Port3;
			textBoxPort4.Text	= profile.Port4;
		}

		/// <summary>
		/// IP9258 に接続して処理を実行し、ポート状態を表示する
		/// </summary>
		/// <param name="job"></param>
		private void Connect( MethodInvoker job )
		{
			MesgBox		mesg	= new MesgBox();
			Exception	err		= null;

			ipctrl.SetAddress( textBoxIP.Text, textBoxPort.Text );
			ipctrl.SetUser( textBoxUser.Text, textBoxPass.Text );

			//接続中の表示
			mesg.Show();
			// Refresh paints the message box at once, because job then blocks the UI thread and no
			// paint message is handled until it returns.
			mesg.Refresh();
			try
			{
				job();
			}
			catch( Exception e00 )
			{
				err		= e00;
			}
			mesg.Close();

			// A failure is only reported, and the checkboxes are still redrawn from power. A
			// failed job never assigned power, so a box the user just clicked snaps back to the
			// last state the device reported.
			if( err != null )
			{
				MessageBox.Show( err.Message, this.Text );
			}

			//チェックボックスに表示
			checkBox1.Checked	= ( power.P1 == 1 );
			checkBox2.Checked	= ( power.P2 == 1 );
			checkBox3.Checked	= ( power.P3 == 1 );
			checkBox4.Checked	= ( power.P4 == 1 );
		}

		/// <summary>
		/// 全ポートを同じ状態にする
		/// </summary>
		/// <param name="onoff"></param>
		private void WriteAll( int onoff )
		{
			// All four fields get onoff (1 from the all-on button, 0 from all-off) and go in one
			// WritePort call, whose returned state replaces power.
			s_Power	P	= new s_Power();

			P.P1	= onoff;
			P.P2	= onoff;
			P.P3	= onoff;
			P.P4	= onoff;
			Connect( delegate { power = ipctrl.WritePort( P ); } );
		}

		//読込ボタン
		private void buttonRead_Click(object sender, System.EventArgs e)
		{
			Connect( delegate { power = ipctrl.ReadPort(); } );
		}

		//全ONボタン
		private void buttonAllOn_Click(object sender, System.EventArgs e)
		{
			WriteAll( 1 );
		}

		//全OFFボタン
		private void buttonAllOff_Click(object sender, System.EventArgs e)
		{
			WriteAll( 0 );
		}

		//ポート1
		private void checkBox1_Click(object sender, System.EventArgs e)
		{
			// A CheckBox flips Checked before raising Click, so onoff is the newly requested
			// state. Only power.P1 is updated from the reply; the other three keep their last
			// known values.
			int	onoff	= checkBox1.Checked ? 1 : 0;
			Connect( delegate { power.P1 = ipctrl.WritePort1( onoff ); } );
		}

		//ポート2
		private void checkBox2_Click(object sender, System.EventArgs e)
		{
			int	onoff	= checkBox2.Checked ? 1 : 0;
			Connect( delegate { power.P2 = ipctrl.WritePort2( onoff ); } );
		}

		//ポート3
		private void checkBox3_Click(object sender, System.EventArgs e)
		{
			int	onoff	= checkBox3.Checked ? 1 : 0;
			Connect( delegate { power.P3 = ipctrl.WritePort3( onoff ); } );
		}

		//ポート4
		private void checkBox4_Click(object sender, System.EventArgs e)
		{
			int	onoff	= checkBox4.Checked ? 1 : 0;
			Connect( delegate { power.P4 = ipctrl.WritePort4( onoff ); } );
		}

		//設定保存ボタン
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			profile.IPAddress	= textBoxIP.Text;
			profile.IPPort		= textBoxPort.Text;
			profile.UserID		= textBoxUser.Text;
			profile.Password	= textBoxPass.Text;
			profile.Port1		= textBoxPort1.Text;
			profile.Port2		= textBoxPort2.Text;
			profile.Port3		= textBoxPort3.Text;
			profile.Port4		= textBoxPort4.Text;

			if( profile.WriteProfile() )
			{
				MessageBox.Show( "設定を保存しました。", this.Text );
			}
			else
			{
				MessageBox.Show( "設定を保存できませんでした。", this.Text );
			}
		}

		//バージョン情報ボタン
		private void buttonAbout_Click(object sender, System.EventArgs e)
		{
			AboutPanel	about	= new AboutPanel();
			about.ShowDialog( this );
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			about.Dispose();
		}
	}
}
