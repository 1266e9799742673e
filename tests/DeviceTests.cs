/*
 * Drives IPCtrl and MainForm against an in-process PowerSwitchStub over loopback HTTP. xUnit
 * builds a new instance per test, so each test gets its own port, stub and IPCtrl, and Dispose
 * closes that stub's listener.
 */
namespace IP9258.Tests
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Windows.Forms;
	using IP9258Stub;
	using Xunit;

	//機器の代用品(stubs/)を相手に IPCtrl と画面を動かす
	public class DeviceTests : IDisposable
	{
		PowerSwitchStub	stub;
		string			port;
		IPCtrl			ipctrl	= new IPCtrl();

		public DeviceTests()
		{
			// Port 0 makes the OS pick a free port; the listener is stopped at once so the stub
			// can bind that port.
			TcpListener	free	= new TcpListener( IPAddress.Loopback, 0 );
			free.Start();
			port	= ( (IPEndPoint)free.LocalEndpoint ).Port.ToString();
			free.Stop();

			stub	= new PowerSwitchStub( int.Parse( port ), "admin", "12345678" );
			stub.Start();
			ipctrl.SetAddress( "127.0.0.1", port );
			ipctrl.SetUser( "admin", "12345678" );
		}

		public void Dispose()
		{
			stub.Stop();
		}

		static int[] States( s_Power p )
		{
			return new[] { p.P1, p.P2, p.P3, p.P4 };
		}

		[Fact]
		public void ReadPortGivesStubStates()
		{
			stub.Outlets	= new[] { 1, 0, 1, 0 };
			Assert.Equal( new[] { 1, 0, 1, 0 }, States( ipctrl.ReadPort() ) );
		}

		[Fact]
		public void WritePortNSwitchesOnlyItsOutlet()
		{
			Func<int, int>[]	write	= { ipctrl.WritePort1, ipctrl.WritePort2, ipctrl.WritePort3, ipctrl.WritePort4 };
			for( int i = 0; i < 4; i++ )
			{
				// Each pass starts with all outlets off, because the previous pass switched its
				// own outlet back to 0.
				int[]	want	= new int[4];
				want[i]	= 1;
				Assert.Equal( 1, write[i]( 1 ) );
				Assert.Equal( want, stub.Outlets );
				Assert.Equal( want, States( ipctrl.ReadPort() ) );
				Assert.Equal( 0, write[i]( 0 ) );
			}
		}

		[Fact]
		public void WritePortLeavesOtherValuesAlone()
		{
			stub.Outlets	= new[] { 0, 1, 1, 0 };
			// The stub starts at 0,1,1,0. P1=1 and P2=0 are applied, while P3=2 and P4=-1 leave
			// outlets 3 and 4 at 1 and 0, giving 1,0,1,0.
			s_Power	p	= new s_Power { P1 = 1, P2 = 0, P3 = 2, P4 = -1 };
			//続けて何度呼んでも接続が尽きない
			for( int i = 0; i < 3; i++ )
			{
				Assert.Equal( new[] { 1, 0, 1, 0 }, States( ipctrl.WritePort( p ) ) );
			}
			Assert.Equal( new[] { 1, 0, 1, 0 }, stub.Outlets );
		}

		[Fact]
		public void WrongPasswordReachesCaller()
		{
			ipctrl.SetUser( "admin", "wrong" );
			Assert.Throws<WebException>( () => ipctrl.ReadPort() );
			Assert.Throws<WebException>( () => ipctrl.WritePort1( 1 ) );
			Assert.Equal( new int[4], stub.Outlets );
		}

		[Fact]
		public void ParserTakesCapitals()
		{
			// If ReturnParser is renamed, GetMethod gives null and the test fails with a
			// NullReferenceException rather than a compile error.
			MethodInfo	parser	= typeof( IPCtrl ).GetMethod( "ReturnParser", BindingFlags.NonPublic | BindingFlags.Instance );
			s_Power		p		= (s_Power)parser.Invoke( ipctrl, new object[] { "<html>P61=0,P62=1,P63=0,P64=1</html>" } );
			Assert.Equal( new[] { 0, 1, 0, 1 }, States( p ) );
		}

		[Fact]
		public void MainWindowSwitchesOutlets()
		{
			// With an empty config folder the form loads default credentials, which match the
			// stub's admin and 12345678.
			ProfileTests.NewConfigHome();
			using( MainForm form = new MainForm() )
			{
				form.Show();
				form.Controls["textBoxIP"].Text		= "127.0.0.1";
				form.Controls["textBoxPort"].Text	= port;
				( (Button)form.Controls["buttonAllOn"] ).PerformClick();

				for( int i = 1; i <= 4; i++ )
				{
					Assert.True( ( (CheckBox)form.Controls["checkBox" + i] ).Checked );
				}
				Assert.Equal( new[] { 1, 1, 1, 1 }, stub.Outlets );

				//ポート2のチェックボックスをクリック
				CheckBox	box2	= (CheckBox)form.Controls["checkBox2"];
				// CheckBox has no PerformClick, so the protected OnClick is invoked, which toggles
				// Checked and raises Click as a user click would.
				typeof( CheckBox ).GetMethod( "OnClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( box2, new object[] { EventArgs.Empty } );
				Assert.False( box2.Checked );
				Assert.Equal( new[] { 1, 0, 1, 1 }, stub.Outlets );
			}
		}
	}
}
