//プロフィールと画面のテストは XDG_CONFIG_HOME を共有するので並行させない
[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

namespace IP9258.Tests
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using Xunit;

	/// <summary>
	/// Each test that builds a MyProfile first calls NewConfigHome, so it starts from an empty
	/// folder named by XDG_CONFIG_HOME.
	/// </summary>
	public class ProfileTests
	{
		//プロフィールの置き場所を空の一時フォルダにする
		internal static void NewConfigHome()
		{
			// A GUID name gives a distinct folder on every call.
			string	dir	= Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
			Directory.CreateDirectory( dir );
			Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME", dir );
		}

		[Fact]
		public void NoFileGivesDefaults()
		{
			NewConfigHome();
			MyProfile	mp	= new MyProfile();

			// ReadProfile returns false when no file exists, yet the fields still hold defaults.
			Assert.False( mp.ReadProfile() );
			Assert.Equal( "192.168.100.0", mp.IPAddress );
			Assert.Equal( "80", mp.IPPort );
			Assert.Equal( "admin", mp.UserID );
			Assert.Equal( "12345678", mp.Password );
			Assert.Equal( "<未設定>", mp.Port4 );
		}

		[Fact]
		public void WrittenProfileReadsBack()
		{
			NewConfigHome();
			MyProfile	mp	= new MyProfile();
			mp.ReadProfile();
			mp.IPAddress	= "127.0.0.1";
			mp.IPPort		= "8080";
			mp.UserID		= "taro";
			mp.Password		= "secret";
			mp.Port1		= "ルータ";
			mp.Port2		= "NAS";
			mp.Port3		= "PC";
			mp.Port4		= "予備";
			// Writing and then reading through a new instance checks that all eight fields
			// round-trip, Japanese text included.
			Assert.True( mp.WriteProfile() );

			MyProfile	mp2	= new MyProfile();
			Assert.True( mp2.ReadProfile() );
			Assert.Equal( new[] { "127.0.0.1", "8080", "taro", "secret", "ルータ", "NAS", "PC", "予備" },
				new[] { mp2.IPAddress, mp2.IPPort, mp2.UserID, mp2.Password, mp2.Port1, mp2.Port2, mp2.Port3, mp2.Port4 } );
		}

		[Fact]
		public void AboutShowsVersion()
		{
			using( AboutPanel about = new AboutPanel() )
			{
				about.Show();
				// This expects the exact version string, so changing the AboutPanel text breaks
				// the test.
				Assert.Equal( "IP9258 制御プログラム Ver.1.01", about.Controls["label1"].Text );
			}
		}
	}
}
