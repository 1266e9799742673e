/*
 * Talks to the power device over HTTP and keeps user settings in an XML file. IPCtrl builds
 * request URLs from two string prefixes that SetAddress and SetUser store, so both must be called
 * before any read or write. Each read or write sends one GET to set.cmd and reads the whole reply.
 * ReturnParser then turns that reply into an s_Power holding the reported port states. MyProfile
 * loads and saves the address, credentials and port labels under the user's application-data
 * folder, and falls back to defaults when loading fails.
 */
namespace IP9258
{
	using System;
	using System.Windows.Forms;
	using System.Xml;
	using System.IO;

	/// <summary>
	/// POW9258 の状態を保持するクラス
	/// </summary>
	public class s_Power
	{
		/// <summary>
		/// Each P field is 0 or 1 when taken from a device reply. It stays 0 when the reply has no
		/// entry for that port. WritePort also reads values other than 0 and 1 as "leave out of the
		/// command".
		/// </summary>
		public  int		P1;
		public  int		P2;
		public  int		P3;
		public  int		P4;
	}

	/// <summary>
	/// POW9258 を管理するクラス
	/// </summary>
	public partial class IPCtrl
	{
		string m_UrlIP;
		string m_User;

		/// <summary>
		/// POW9258 の IPアドレスとポート番号を指定
		/// </summary>
		/// <param name="Adr"></param>
		/// <param name="Port"></param>
		public void SetAddress( string Adr, string Port )
		{
			m_UrlIP = "http://" + Adr + ":" + Port + "/set.cmd?";
		}

		/// <summary>
		/// POW9258 のアカウントとパスワードを指定
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="pass"></param>
		public void SetUser( string ID, string pass )
		{
			// For ID "a" and pass "b" this gives "user=a+pass=b+". The trailing "+" separates it
			// from the "cmd=" part that each request adds next.
			m_User = "user=" + ID + "+" + "pass=" + pass + "+";
		}

		/// <summary>
		/// POW9258 のポート状態を読み出す
		/// </summary>
		/// <returns></returns>
		public s_Power ReadPort()
		{
			//通信先のURL
			System.Net.WebRequest	req		= null;
			System.Net.WebResponse  res		= null;
			System.IO.Stream		ios		= null;
			System.IO.StreamReader	reader	= null;
			string 					str		= null;
			s_Power	power	= null;

			try
			{
				req		= System.Net.WebRequest.Create( m_UrlIP + m_User + "cmd=getpower" );
				res		= req.GetResponse();
				ios		= res.GetResponseStream();
				reader	= new System.IO.StreamReader(ios);
				str		= reader.ReadToEnd();
				res.Close();

				power	= ReturnParser( str );
			}
			catch( Exception e00 )
			{
				// Network, HTTP and URI errors all reach the caller, so UI code must catch them
				// around every read and write.
				throw e00;
			}
			return power;
		}

		/// <summary>
		/// POW9258 の 1ポートの状態を書き込む
		/// </summary>
		/// <param name="onoff"></param>
		/// <returns></returns>
		public int WritePort1( int onoff )
		{
			//通信先のURL
			string	onoff2;
			System.Net.WebRequest	req		= null;
			System.Net.WebResponse  res		= null;
			System.IO.Stream		ios		= null;
			System.IO.StreamReader	reader	= null;
			string 					str		= null;
			s_Power	power	= null;

			try
			{
				// Any argument other than 1 sends "0". For example, 2 or -1 switches port 1 off.
				onoff2	= "0";

				if( onoff == 1 )
				{
					onoff2	= "1";
				}

				req		= System.Net.WebRequest.Create( m_UrlIP + m_User + "cmd=setpower+p61=" + onoff2 );
				res		= req.GetResponse();
				ios		= res.GetResponseStream();
				reader	= new System.IO.StreamReader(ios);
				str		= reader.ReadToEnd();
				res.Close();

				power	= ReturnParser( str );

			}
			catch( Exception e00 )
			{
				throw e00;
			}

			// Returns the state the device reports in its reply, not the value that was sent. If
			// the reply has no p61 entry, this is 0.
			return power.P1;
		}

		/// <summary>
		/// POW9258 の 1ポートの状態を書き込む
		/// </summary>
		/// <param name="onoff"></param>
		/// <returns></returns>
		public int WritePort2( int onoff )
		{
			//通信先のURL
			string	onoff2;
			System.Net.WebRequest	req		= null;
			System.Net.WebResponse  res		= null;
			System.IO.Stream		ios		= null;
			System.IO.StreamReader	reader	= null;
			string 					str		= null;
			s_Power	power	= null;

			try
			{
				onoff2	= "0";

				if( onoff == 1 )
				{
					onoff2	= "1";
				}

				// Same flow as WritePort1, but sets only p62 and returns the reported P2.
				req		= System.Net.WebRequest.Create( m_UrlIP + m_User + "cmd=setpower+p62=" + onoff2 );
				res		= req.GetResponse();
				ios		= res.GetResponseStream();
				reader	= new System.IO.StreamReader(ios);
				str		= reader.ReadToEnd();
				res.Close();

				power	= ReturnParser( str );

			}
			catch( Exception e00 )
			{
				throw e00;
			}

			return power.P2;
		}

		/// <summary>
		/// POW9258 の 1ポートの状態を書き込む
		/// </summary>
		/// <param name="onoff"></param>
		/// <returns></returns>
		public int WritePort3( int onoff )
		{
			//通信先のURL
			string	onoff2;
			System.Net.WebRequest	req		= null;
			System.Net.WebResponse  res		= null;
			System.IO.Stream		ios		= null;
			System.IO.StreamReader	reader	= null;
			string 					str		= null;
			s_Power	power	= null;

			try
			{
				onoff2	= "0";

				if( onoff == 1 )
				{
					onoff2	= "1";
				}

				// Same flow as WritePort1, but sets only p63 and returns the reported P3.
				req		= System.Net.WebRequest.Create( m_UrlIP + m_User + "cmd=setpower+p63=" + onoff2 );
				res		= req.GetResponse();
				ios		= res.GetResponseStream();
				reader	= new System.IO.StreamReader(ios);
				str		= reader.ReadToEnd();
				res.Close();

				power	= ReturnParser( str );

			}
			catch( Exception e00 )
			{
				throw e00;
			}

			return power.P3;
		}

		/// <summary>
		/// POW9258 の 1ポートの状態を書き込む
		/// </summary>
		/// <param name="onoff"></param>
		/// <returns></returns>
		public int WritePort4( int onoff )
		{
			//通信先のURL
			string	onoff2;
			System.Net.WebRequest	req		= null;
			System.Net.WebResponse  res		= null;
			System.IO.Stream		ios		= null;
			System.IO.StreamReader	reader	= null;
			string 					str		= null;
			s_Power	power	= null;

			try
			{
				onoff2	= "0";

				if( onoff == 1 )
				{
					onoff2	= "1";
				}

				// Same flow as WritePort1, but sets only p64 and returns the reported P4.
				req		= System.Net.WebRequest.Create( m_UrlIP + m_User + "cmd=setpower+p64=" + onoff2 );
				res		= req.GetResponse();
				ios		= res.GetResponseStream();
				reader	= new System.IO.StreamReader(ios);
				str		= reader.ReadToEnd();
				res.Close();

				power	= ReturnParser( str );

			}
			catch( Exception e00 )
			{
				throw e00;
			}

			return power.P4;
		}

		/// <summary>
		/// POW9258 libの 4ポートの状態を書き込む
		/// </summary>
		/// <param name="P"></param>
		/// <returns></returns>
		public s_Power WritePort( s_Power P )
		{
			//通信先のURL
			System.Net.WebRequest	req		= null;
			System.Net.WebResponse  res		= null;
			System.IO.Stream		ios		= null;
			System.IO.StreamReader	reader	= null;
			string 					str		= null;
			string					cmd;
			s_Power	Power2;

			try
			{
				// Builds one "+p6N=v" segment per port whose value is exactly 0 or 1. Any other
				// value leaves that port out of the command. For example, P1=1, P2=0, P3=-1, P4=1
				// gives "+p61=1+p62=0+p64=1".
				cmd	= "";
				if( P.P1 == 1 )
				{
					cmd		= cmd + "+p61=1";
				}
				else	if( P.P1 == 0 )
				{
					cmd		= cmd + "+p61=0";
				}

				if( P.P2 == 1 )
				{
					cmd		= cmd + "+p62=1";
				}
				else	if( P.P2 == 0 )
				{
					cmd		= cmd + "+p62=0";
				}

				if( P.P3 == 1 )
				{
					cmd		= cmd + "+p63=1";
				}
				else	if( P.P3 == 0 )
				{
					cmd		= cmd + "+p63=0";
				}

				if( P.P4 == 1 )
				{
					cmd		= cmd + "+p64=1";
				}
				else	if( P.P4 == 0 )
				{
					cmd		= cmd + "+p64=0";
				}

				// All the selected ports go in a single request. The segments follow
				// "cmd=setpower" directly, because each one starts with its own "+".
				req		= System.Net.WebRequest.Create( m_UrlIP + m_User + "cmd=setpower" + cmd );
				res		= req.GetResponse();
				ios		= res.GetResponseStream();
				reader	= new System.IO.StreamReader(ios);
				str		= reader.ReadToEnd();
				res.Close();

				// The returned object comes from the device's reply, not from the caller's P. This
				// lets the caller compare the requested and the reported states.
				Power2	= ReturnParser( str );

			}
			catch( Exception e00 )
			{
				throw e00;
			}

			return	Power2;
		}

		/// <summary>
		/// POW9258 の応答 (p61=1,p62=0,p63=1,p64=0) を解析する
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		private s_Power ReturnParser( string str )
		{
			s_Power	power	= new s_Power();
			int		onoff;

			// Matches "p6" plus a port digit 1 to 4 and a value 0 or 1, ignoring case, anywhere in
			// the reply. For "p61=1,p62=0,P63=1" this sets P1=1, P2=0, P3=1 and leaves P4 at 0. A
			// later match for the same port overwrites an earlier one.
			foreach( System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches( str, "p6([1-4])=([01])", System.Text.RegularExpressions.RegexOptions.IgnoreCase ) )
			{
				// Group 2 can only be "0" or "1", so this parse cannot fail.
				onoff	= int.Parse( m.Groups[2].Value );
				switch( m.Groups[1].Value )
				{
					case "1":	power.P1	= onoff;	break;
					case "2":	power.P2	= onoff;	break;
					case "3":	power.P3	= onoff;	break;
					case "4":	power.P4	= onoff;	break;
				}
			}
			return	power;
		}
	}


	/// <summary>
	/// プロフィールを管理するクラス
	/// </summary>
	public class MyProfile : IDisposable
	{
		/// <summary>
		/// Points to this instance at first. ReadProfile replaces it with the deserialized
		/// instance, and every property reads and writes through it. After a successful load, the
		/// public m_ fields of this object keep their old values, so use the properties instead.
		/// </summary>
		private MyProfile			MP;
		
		public	string				m_IPAddress;
		public	string				m_IPPort;
		public	string				m_UserID;
		public	string				m_Password;
		public	string				m_Port1;
		public	string				m_Port2;
		public	string				m_Port3;
		public	string				m_Port4;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public	MyProfile()
		{
			MP	= this;
		}

		private void DisposeComponents()
		{
		}

		/// <summary>
		/// プロフィールの読み込み
		/// </summary>
		/// <returns></returns>
		public	bool	ReadProfile()
		{
			System.Reflection.Assembly	my_assembly;
			string	folderName;
			string	my_app_ini_path;
			string	app_name;
			string	appdataPath;
			FileStream	fileStream;
			System.Xml.Serialization.XmlSerializer    serializer;

			my_app_ini_path		= null;
			my_assembly			= null;
			app_name			= null;
			serializer			= null;
			fileStream			= null;

			try
			{
				appdataPath	= Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
				// The settings live in a fixed subfolder of the roaming application-data folder,
				// and WriteProfile builds the same path.
				folderName	= System.IO.Path.Combine( appdataPath, @"Lorroren");

				my_assembly		= System.Reflection.Assembly.GetExecutingAssembly();
				app_name		= System.IO.Path.GetFileNameWithoutExtension(my_assembly.Location);
				// The file is named after the running executable, with a ".ini" extension, but its
				// contents are XML written by XmlSerializer.
				my_app_ini_path	= System.IO.Path.Combine( folderName, app_name + ".ini");

				serializer		= new System.Xml.Serialization.XmlSerializer(MP.GetType());
				// FileMode.Open throws if the folder or file does not exist yet. That sends the
				// first run into the default-value branch below.
				fileStream		= new FileStream( my_app_ini_path, System.IO.FileMode.Open );
 
				// XmlSerializer fills in only the public m_ fields. The private MP is not
				// serialized, and the new object's constructor points its MP at itself.
				MP	= serializer.Deserialize(fileStream) as MyProfile;
				fileStream.Close();
			}
			catch( Exception )
			{
				if( fileStream != null )
				{
					fileStream.Close();
				}

				// Any failure in reading or parsing resets every setting on MP to a built-in
				// default, including the four port labels.
				MP.m_IPAddress	= "192.168.100.0";
				MP.m_IPPort		= "80";
				MP.m_UserID		= "admin";
				MP.m_Password	= "12345678";

				MP.m_Port1		= "<未設定>";
				MP.m_Port2		= "<未設定>";
				MP.m_Port3		= "<未設定>";
				MP.m_Port4		= "<未設定>";

				// False tells the caller that defaults are in use and nothing was loaded.
				return false;
			}
			return true;
		}

		/// <summary>
		/// プロフィールの書き出し
		/// </summary>
		/// <returns></returns>
		public	bool	WriteProfile()
		{
			System.Reflection.Assembly	my_assembly;
			string	folderName;
			string	my_app_ini_path;
			string	app_name;
			string	appdataPath;
			FileStream	fileStream;
			System.Xml.Serialization.XmlSerializer    serializer;

			my_app_ini_path		= null;
			my_assembly			= null;
			app_name			= null;
			serializer			= null;
			fileStream			= null;

			try
			{
				appdataPath	= Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
				folderName	= System.IO.Path.Combine( appdataPath, @"Lorroren");
				// This is needed because FileMode.Create below fails if the folder is missing.
				// ReadProfile does not create it.
				System.IO.Directory.CreateDirectory( folderName );

				my_assembly		= System.Reflection.Assembly.GetExecutingAssembly();
				app_name		= System.IO.Path.GetFileNameWithoutExtension(my_assembly.Location);
				my_app_ini_path	= System.IO.Path.Combine( folderName, app_name + ".ini");

				serializer		= new System.Xml.Serialization.XmlSerializer(MP.GetType());
				// FileMode.Create replaces any existing file, so the whole profile is rewritten
				// each time.
				fileStream		= new FileStream( my_app_ini_path, System.IO.FileMode.Create );
 
				serializer.Serialize(fileStream, MP);
				fileStream.Close();
			}
			catch( Exception )
			{
				// Every error, such as access denied or an invalid path, is reported only as
				// false, with no detail.
				return false;
			}
			return true;
		}

		/// <summary>
		/// This property and the ones that follow work on MP, not on this object's own fields, so
		/// they stay correct after ReadProfile swaps MP.
		/// </summary>
		public	string	IPAddress
		{
			set
			{
				MP.m_IPAddress	= value;
			}
			get
			{
				return	MP.m_IPAddress;
			}
		}

		public	string	IPPort
		{
			set
			{
				MP.m_IPPort	= value;
			}
			get
			{
				return	MP.m_IPPort;
			}
		}
		public	string	UserID
		{
			set
			{
				MP.m_UserID	= value;
			}
			get
			{
				return	MP.m_UserID;
			}
		}
		public	string	Password
		{
			set
			{
				MP.m_Password	= value;
			}
			get
			{
				return	MP.m_Password;
			}
		}
		public	string	Port1
		{
			set
			{
				MP.m_Port1	= value;
			}
			get
			{
				return	MP.m_Port1;
			}
		}
		public	string	Port2
		{
			set
			{
				MP.m_Port2	= value;
			}
			get
			{
				return	MP.m_Port2;
			}
		}
		public	string	Port3
		{
			set
			{
				MP.m_Port3	= value;
			}
			get
			{
				return	MP.m_Port3;
			}
		}

		public	string	Port4
		{
			set
			{
				MP.m_Port4	= value;
			}
			get
			{
				return	MP.m_Port4;
			}
		}



		/// <summary>
		/// 使用されているリソースを解放します。
		/// </summary>
		protected virtual void Dispose(bool bDispose)
		{
			if (bDispose) 
			{
				this.DisposeComponents();
			}
		}

		/// <summary>
		/// There is no finalizer and DisposeComponents is empty, so Dispose releases nothing here.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize( this );
		}
	}
}
