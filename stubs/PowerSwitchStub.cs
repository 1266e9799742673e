// 電源スイッチ機器の代用品(スタブ)です。本物の機器ではありません。
// 127.0.0.1 だけで待ち受け、4 ポートの状態を保持して
// GET /set.cmd?user=U+pass=P+cmd=getpower / cmd=setpower+p61=1 ... に機器と同じ形で答えます。
namespace IP9258Stub
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Text;
	using System.Threading;

	public class PowerSwitchStub
	{
		//ポート1～4の状態 (0=OFF, 1=ON)
		public	int[]	Outlets	= new int[4];

		HttpListener	m_Listener	= new HttpListener();
		string			m_User;
		string			m_Pass;

		public PowerSwitchStub( int port, string user, string pass )
		{
			m_User	= user;
			m_Pass	= pass;
			m_Listener.Prefixes.Add( "http://127.0.0.1:" + port + "/" );
		}

		public void Start()
		{
			m_Listener.Start();
			Thread	th	= new Thread( Run );
			th.IsBackground	= true;
			th.Start();
		}

		public void Stop()
		{
			m_Listener.Close();
		}

		void Run()
		{
			HttpListenerContext	ctx;

			while( true )
			{
				try
				{
					ctx	= m_Listener.GetContext();
				}
				catch( Exception )
				{
					return;
				}
				Answer( ctx );
			}
		}

		void Answer( HttpListenerContext ctx )
		{
			string	url		= ctx.Request.RawUrl;
			string	body	= "";
			string	cmd, val;
			int		status	= 200;
			Dictionary<string, string>	args	= new Dictionary<string, string>();

			//例: /set.cmd?user=admin+pass=12345678+cmd=setpower+p61=1
			foreach( string item in url.Substring( url.IndexOf( '?' ) + 1 ).Split( '+' ) )
			{
				string[]	kv	= item.Split( new char[] { '=' }, 2 );
				args[kv[0].ToLower()]	= kv.Length == 2 ? kv[1] : "";
			}
			args.TryGetValue( "cmd", out cmd );

			if( !url.StartsWith( "/set.cmd?", StringComparison.OrdinalIgnoreCase ) || ( cmd != "getpower" && cmd != "setpower" ) )
			{
				status	= 404;
			}
			else	if( !args.TryGetValue( "user", out val ) || val != m_User || !args.TryGetValue( "pass", out val ) || val != m_Pass )
			{
				status	= 401;
			}
			else
			{
				for( int i = 0; i < 4 && cmd == "setpower"; i++ )
				{
					if( args.TryGetValue( "p6" + ( i + 1 ), out val ) && ( val == "0" || val == "1" ) )
					{
						Outlets[i]	= int.Parse( val );
					}
				}
				body	= "<html>p61=" + Outlets[0] + ",p62=" + Outlets[1] + ",p63=" + Outlets[2] + ",p64=" + Outlets[3] + "</html>";
			}

			Console.WriteLine( status + " " + cmd + " " + body );
			byte[]	buf	= Encoding.ASCII.GetBytes( body );
			ctx.Response.StatusCode	= status;
			ctx.Response.ContentLength64	= buf.Length;
			ctx.Response.OutputStream.Write( buf, 0, buf.Length );
			ctx.Response.Close();
		}

		//起動: IP9258Stub.exe PORT [USER PASS]
		static void Main( string[] args )
		{
			int		port	= args.Length > 0 ? int.Parse( args[0] ) : 8080;
			string	user	= args.Length > 2 ? args[1] : "admin";
			string	pass	= args.Length > 2 ? args[2] : "12345678";

			new PowerSwitchStub( port, user, pass ).Start();
			Console.WriteLine( "IP9258 stub: http://127.0.0.1:" + port + "/ user=" + user );
			Thread.Sleep( Timeout.Infinite );
		}
	}
}
