/*
 * Connects to an NTRIP caster over a TCP client from an injected factory. It sends an HTTP-style
 * request with Basic authorization and an optional GGA position sentence, then streams the
 * correction bytes to OnDataArrive from a background task. Start reads the reply header to choose
 * between the NTRIP 1 reply ("ICY 200 OK") and the HTTP reply, and for chunked HTTP it alternates
 * between size lines and payloads. All readers share one 4096-byte buffer and its fill count, so
 * bytes past a delimiter stay for the next read. Stop resets that state, and GetMountPoint reuses
 * the same connection and buffer to read a source table.
 */
using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Bsi.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Brimeto.Ems.Ntrip
{
	[Code(Developers.Joshua)]
	internal class NtripClient
	{
		/// <summary>
		/// Milliseconds, used both as the connect timeout and as the limit for each single read.
		/// </summary>
		private static int kReadTimeout = 5000;

		public event EventHandler<EventArgs<byte[]>> OnDataArrive;

		public bool IsRunning { get; private set; }

		private ClientConfiger _configer;

		private IConnectionClientFactory _connection_client_factory;

		private IConnectionClient _connection_client;

		/// <summary>
		/// Count of valid bytes at the start of _buffer. Readers take bytes from the front and
		/// shift the rest down.
		/// </summary>
		private int _recv_data_len;

		private string _user_agent = "NTRIP PlateauClient/1.0";

		private bool _send_gga;

		/// <summary>
		/// When a line or header fills the whole buffer without a delimiter, the next ReadAsync
		/// asks for zero bytes, and that read then ends with null.
		/// </summary>
		private byte[] _buffer = new byte[4096];

		private TransferEncoding _transfer_encoding;

		/// <summary>
		/// Zero means the next chunked read is a size line. A positive value means the next read is
		/// a payload of exactly that many bytes.
		/// </summary>
		private int _next_chunck_size;

		/// <summary>
		/// Hemisphere letters for the GGA sentence, set by SetPosition.
		/// </summary>
		private string _flag_n = "N";

		private string _flag_e = "E";

		/// <summary>
		/// Initialises a new instance of the NTRIP Client
		/// </summary>
		public NtripClient()
		{
			IsRunning = false;
			_connection_client_factory = PlatBase.GetDenpendency<IConnectionClientFactory>();

			Requires.NotNull(_connection_client_factory, "IConnectionClientFactory is null");
		}

		/// <summary>
		/// Starts the NTRIP Client
		/// </summary>
		/// <param name="caster">Caster hostname</param>
		/// <param name="port">Caster port</param>
		/// <param name="user">Username to access the Caster</param>
		/// <param name="password">Password to access the Caster</param>
		/// <param name="mount_point">Mountpoint on the Caster</param>
		/// <param name="send_gga">Use GGA</param>
		/// <param name="mode">Ntrip Client Connection Mode</param>
		/// <param name="lon">Longitude of the station</param>
		/// <param name="lat">Latitude of the station</param>
		/// <param name="height">Ellipsoid height of the station</param>
		public async Task<Boolean> Start(string caster, int port, string user, string password, string mount_point, Boolean send_gga, ClientMode mode = ClientMode.Http, double lon = 8.66, double lat = 50.09, double height = 1200)
		{

			// A second Start while streaming returns false without touching the current
			// connection.
			if (IsRunning)
			{
				return false;
			}

			_configer = new ClientConfiger(caster, port, user, password, mount_point, mode);

			// IsRunning is false here, so this only stores the position and sends nothing.
			SetPosition(lon, lat, height);

			ParameterPack param_pack = new ParameterPack();
			param_pack.Add(ParameterKeysTcp.PeerHostname, _configer.Caster);
			param_pack.AddInteger(ParameterKeysTcp.PeerPort, _configer.Port);
			param_pack.AddInteger(ParameterKeysTcp.ConnectTimeout, kReadTimeout);


			_connection_client = _connection_client_factory.GetOrCreate(ConnectionType.Tcp, param_pack.ToString());

			// Must come after _connection_client is assigned, because Stop disconnects it. It
			// clears the shared buffer so that leftover bytes are not parsed as the new reply.
			this.Stop();

			if (!(await _connection_client.ConnectAsync()))
			{
				return false;
			}

			// Set after Stop because Stop clears it, and BuildRequestStr reads it to add the
			// Ntrip-GGA header.
			_send_gga = send_gga;

			var req_str = this.BuildRequestStr();

			this.WriteString(req_str);

			// Reads the reply header up to the blank line. Any stream bytes already received after
			// it stay in _buffer, and the first ReadData returns them together with new data.
			var response_str = await this.ReadDataToNextRNRN();

			if (response_str == null || response_str.Length == 0)
			{
				this.Stop();
				return false;
			}
			var result = System.Text.ASCIIEncoding.ASCII.GetString(response_str, 0, response_str.Length);
			// NTRIP 1 reply: the GGA sentence is written onto the stream as well, and every
			// received block is passed on unchanged.
			if (result.Contains("ICY 200 OK"))
			{
				if (_send_gga)
				{
					this.WriteString(this.GetGGAString());
				}

				this.RecvData(this.OnNtrp1DataArrive);

				return true;
			}
			else if (result.Contains("HTTP/1.1 200 OK") || result.Contains("HTTP/1.0 200 OK"))
			{
				// Header checks are case-sensitive substring matches on the whole header text.
				// Only these two content types keep the session open.
				if (!result.Contains("Content-Type: gnss/data") && !result.Contains("Content-Type: gnss/sourcetable"))
				{
					this.Stop();
					return false;
				}
				if (result.Contains("Transfer-Encoding: chunked"))
				{
					_transfer_encoding = TransferEncoding.Chunked;
					// In chunked mode size lines and payloads alternate: a size line ends in CRLF,
					// a payload is read by its stated length, and OnNtrp2HttpDataArrive tells them apart.
					this.RecvDataRN(this.OnNtrp2HttpDataArrive);
				}
				else
				{
					this.RecvData(this.OnNtrp2HttpDataArrive);
				}

				return true;
			}
			else
			{
				this.Stop();
				return false;
			}
		}

		/// <summary>
		/// Stops the NTRIP Client
		/// </summary>
		public void Stop()
		{
			// The background loop checks this flag only between reads, so it stops after its
			// current read returns or times out.
			IsRunning = false;
			_transfer_encoding = TransferEncoding.None;
			_send_gga = false;
			_next_chunck_size = 0;
			// Needs _connection_client to be set, so it relies on Start or GetMountPoint having
			// assigned it first.
			_connection_client.Disconnect();
			_recv_data_len = 0;
			Array.Clear(_buffer, 0, _buffer.Length);
		}

		/// <summary>
		/// Gets all Mountpoint
		/// </summary>
		public async Task<IReadOnlyList<String>> GetMountPoint(string caster, int port, string user, string password)
		{

			// While streaming, the shared connection and buffer are busy, so an empty list is
			// returned.
			if (IsRunning)
			{
				return new List<string>();
			}

			ParameterPack param_pack = new ParameterPack();
			param_pack.Add(ParameterKeysTcp.PeerHostname, caster);
			param_pack.AddInteger(ParameterKeysTcp.PeerPort, port);
			param_pack.AddInteger(ParameterKeysTcp.ConnectTimeout, kReadTimeout);


			_connection_client = _connection_client_factory.GetOrCreate(ConnectionType.Tcp, param_pack.ToString());

			this.Stop();

			_connection_client.Disconnect();

			if (await _connection_client.ConnectAsync())
			{
				string str = string.Format(CultureInfo.InvariantCulture, "GET / HTTP/1.1\r\nHost: {0}:{1}\r\nNtrip-Version: Ntrip/2.0\r\nUser-Agent: {2}\r\nConnection: close\r\nAuthorization: Basic {3}\r\n\r\n", caster, port, _user_agent, this.GetBaseEncodedUser(user, password));
				this.WriteString(str);

				var first_response_str = await this.ReadDataToNextRNRN();

				if (first_response_str != null && first_response_str.Length > 0)
				{
					var first_response = System.Text.ASCIIEncoding.ASCII.GetString(first_response_str, 0, first_response_str.Length);

					// Accepts an HTTP 200 reply or the NTRIP 1 "SOURCETABLE 200 OK" reply.
					if (first_response.Contains("HTTP/1.1 200 OK") || first_response.Contains("HTTP/1.0 200 OK") || first_response.Contains("SOURCETABLE 200 OK"))
					{
						var mountpoint_list = await ReadSourceable();
						Stop();
						return mountpoint_list;

					}
				}
			}
			Stop();
			return new List<string>();
		}

		/// <summary>
		/// Splits longitude and latitude into whole degrees and decimal minutes with hemisphere
		/// letters. For example, lon -8.5 becomes 8° 30.0' W, lon 190 becomes (190-360)×-1 = 170 W,
		/// lon -190 becomes 170 E, and lat -50.09 becomes 50° 5.4' S.
		/// </summary>
		public void SetPosition(double lon, double lat, double height)
		{
			_height = height;
			_flag_n = "N";
			_flag_e = "E";

			if (lon > 180)
			{
				lon = (lon - 360) * -1;
				_flag_e = "W";
			}
			else if (lon < 0 && lon >= -180)
			{
				lon *= -1;
				_flag_e = "W";
			}
			else if (lon < -180)
			{
				lon += 360;
				_flag_e = "E";
			}
			else
			{
				_lon = lon;
			}

			if (lat < 0)
			{
				lat *= -1;
				_flag_n = "S";
			}

			_lon_deg = (int)lon;
			_lat_deg = (int)lat;
			_lon_min = (lon - _lon_deg) * 60;
			_lat_min = (lat - _lat_deg) * 60;

			// While streaming with GGA enabled, a new position is sent at once.
			if (IsRunning)
			{
				if (_send_gga)
				{
					this.WriteString(this.GetGGAString());
				}
			}
		}

		private async Task<IReadOnlyList<String>> ReadSourceable()
		{
			List<String> mountpoint_list = new List<string>();

			while (true)
			{
				// Each line arrives without its CRLF. A timeout, closed stream or empty line ends
				// the list.
				var response_str = await this.ReadDataToNextRN();

				if (response_str == null || response_str.Length == 0)
				{
					break;
				}
				var source = System.Text.ASCIIEncoding.ASCII.GetString(response_str, 0, response_str.Length);

				if (source.Contains("ENDSOURCETABLE"))
				{
					break;
				}
				else
				{
					// The mount point is the second semicolon field. For example, "STR;ABC;..."
					// yields "ABC", and a line without ';' stops parsing but keeps the names
					// already collected.
					var fields = source.Split(new char[] { ';' });

					if (fields.Length <= 1)
					{
						break;
					}
					else
					{
						mountpoint_list.Add(fields[1]);
					}
				}
			}

			return mountpoint_list;
		}

		/// <summary>
		/// Reads once after any buffered leftover bytes and returns the leftover plus the new
		/// bytes, then empties the buffer. If no data comes within kReadTimeout, the token
		/// disconnects the client, so the pending read fails or returns 0, and null is returned.
		/// </summary>
		private async Task<byte[]> ReadData()
		{
			var used_buffer_pos = _recv_data_len;
			var recv_size = 0;
			try
			{
				using (var cancelationTokenSource = new System.Threading.CancellationTokenSource(kReadTimeout))
				{
					using (var registration = cancelationTokenSource.Token.Register(() => {
						_connection_client.Disconnect();
					}))
					{
						recv_size = await _connection_client.Stream.ReadAsync(_buffer, used_buffer_pos, _buffer.Length - used_buffer_pos, cancelationTokenSource.Token);
					}
				}
			}
			catch (Exception e)
			{
				return null;
			}

			// A count of 0 means the peer closed the stream.
			if (recv_size <= 0)
			{
				return null;
			}

			_recv_data_len += recv_size;

			var ret = new Byte[_recv_data_len];
			Buffer.BlockCopy(_buffer, 0, ret, 0, _recv_data_len);

			_recv_data_len = 0;
			Array.Clear(_buffer, 0, _buffer.Length);

			return ret;
		}

		/// <summary>
		/// Reads until a CRLF is in the buffer and returns the bytes before it. The bytes after it
		/// are shifted to the front. For example, a buffer holding "AB\r\nCD" returns "AB" and
		/// leaves "CD" with _recv_data_len 2.
		/// </summary>
		private async Task<byte[]> ReadDataToNextRN()
		{
			var used = 0;
			var used_buffer_pos = _recv_data_len;

			while ((used = FindRN(_buffer, 0, _recv_data_len)) < 0)
			{
				var recv_size = 0;
				try
				{
					using (var cancelationTokenSource = new System.Threading.CancellationTokenSource(kReadTimeout))
					{
						using (var registration = cancelationTokenSource.Token.Register(() => {
							_connection_client.Disconnect();
						}))
						{
							recv_size = await _connection_client.Stream.ReadAsync(_buffer, used_buffer_pos, _buffer.Length - used_buffer_pos, cancelationTokenSource.Token);
						}
					}
				}
				catch (Exception e)
				{
					return null;
				}

				if (recv_size <= 0)
				{
					return null;
				}

				_recv_data_len += recv_size;
				used_buffer_pos += recv_size;
			}

			var data_len = used;

			var ret = new Byte[data_len];
			Buffer.BlockCopy(_buffer, 0, ret, 0, data_len);

			// When nothing follows the CRLF, the buffer is simply reset.
			if (data_len + 2 < _recv_data_len)
			{
				Buffer.BlockCopy(_buffer, used + 2, _buffer, 0, _recv_data_len - (data_len + 2));
				_recv_data_len -= data_len + 2;
				Array.Clear(_buffer, _recv_data_len, _buffer.Length - _recv_data_len);
			}

			else
			{
				_recv_data_len = 0;
				Array.Clear(_buffer, 0, _buffer.Length);
			}

			return ret;
		}

		/// <summary>
		/// Reads a chunk payload of the given size and the CRLF after it, and returns the payload only.
		/// </summary>
		private async Task<byte[]> ReadChunkPayload(int size)
		{
			// The size plus 2 covers the CRLF after the payload. For example, size 5 consumes 7
			// bytes and returns 5.
			var data = new byte[size + 2];
			var copied = 0;
			while (copied < data.Length)
			{
				// Refills only when the buffer is empty. ReadData clears _buffer and the count, so
				// the new bytes are copied back and the count is restored here.
				if (_recv_data_len == 0)
				{
					var recv = await this.ReadData();
					if (recv == null || recv.Length == 0)
					{
						return null;
					}
					Buffer.BlockCopy(recv, 0, _buffer, 0, recv.Length);
					_recv_data_len = recv.Length;
				}
				var take = Math.Min(_recv_data_len, data.Length - copied);
				Buffer.BlockCopy(_buffer, 0, data, copied, take);
				copied += take;
				// Shifts the unread bytes to the front so that the next size line starts at index
				// 0.
				Buffer.BlockCopy(_buffer, take, _buffer, 0, _recv_data_len - take);
				_recv_data_len -= take;
				Array.Clear(_buffer, _recv_data_len, _buffer.Length - _recv_data_len);
			}
			var ret = new byte[size];
			Buffer.BlockCopy(data, 0, ret, 0, size);
			return ret;
		}

		/// <summary>
		/// Same scheme as ReadDataToNextRN, but with the 4-byte blank-line delimiter used to end
		/// the header.
		/// </summary>
		private async Task<byte[]> ReadDataToNextRNRN()
		{
			var used = 0;
			var used_buffer_pos = _recv_data_len;

			while ((used = FindRNRN(_buffer, 0, _recv_data_len)) < 0)
			{
				var recv_size = 0;
				try
				{
					using (var cancelationTokenSource = new System.Threading.CancellationTokenSource(kReadTimeout))
					{
						using (var registration = cancelationTokenSource.Token.Register(() => {
							_connection_client.Disconnect();
						}))
						{
							recv_size = await _connection_client.Stream.ReadAsync(_buffer, used_buffer_pos, _buffer.Length - used_buffer_pos, cancelationTokenSource.Token);
						}
					}
				}
				catch (Exception e)
				{
					return null;
				}

				if (recv_size <= 0)
				{
					return null;
				}

				_recv_data_len += recv_size;
				used_buffer_pos += recv_size;
			}

			var data_len = used;

			var ret = new Byte[data_len];
			Buffer.BlockCopy(_buffer, 0, ret, 0, data_len);

			if (data_len + 4 < _recv_data_len)
			{
				Buffer.BlockCopy(_buffer, used + 4, _buffer, 0, _recv_data_len - (data_len + 4));
				_recv_data_len -= data_len + 4;
				Array.Clear(_buffer, _recv_data_len, _buffer.Length - _recv_data_len);
			}
			else
			{
				_recv_data_len = 0;
				Array.Clear(_buffer, 0, _buffer.Length);
			}

			return ret;
		}

		/// <summary>
		/// Returns the index of the CR in the first CRLF within the first total_len bytes, or -1.
		/// The loop bound keeps i+1 inside the range.
		/// </summary>
		private int FindRN(byte[] buffer, int offset, int total_len)
		{
			if (total_len < 2)
			{
				return -1;
			}

			for (var i = offset; i < offset + total_len - 1; i++)
			{
				if (buffer[i] == 0x0D && buffer[i + 1] == 0x0A)
				{
					return i;
				}
			}
			return -1;
		}

		private int FindRNRN(byte[] buffer, int offset, int total_len)
		{
			if (total_len < 4)
			{
				return -1;
			}

			for (var i = offset; i < offset + total_len - 3; i++)
			{
				if (buffer[i] == 0x0D && buffer[i + 1] == 0x0A && buffer[i + 2] == 0x0D && buffer[i + 3] == 0x0A)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Write errors are swallowed, so a broken connection shows up only at the next read.
		/// </summary>
		private void WriteString(string str)
		{
			var buffer = System.Text.ASCIIEncoding.ASCII.GetBytes(str);

			try
			{
				_connection_client.Stream.Write(buffer, 0, buffer.Length);
				_connection_client.Stream.Flush();
			}

			catch (Exception e)
			{
			}
		}

		private void OnNtrp1DataArrive(byte[] buf)
		{
			if (OnDataArrive != null)
			{
				OnDataArrive(this, new EventArgs<byte[]>(buf));
			}
		}

		/// <summary>
		/// With no subscriber, nothing here runs, so chunk sizes are not parsed and
		/// _next_chunck_size stays 0. In chunked mode, a size line such as "1A" sets 26, and the
		/// next call raises the 26-byte payload. A payload of another length is logged and dropped,
		/// and either way the next read is a size line again.
		/// </summary>
		private void OnNtrp2HttpDataArrive(byte[] buf)
		{
			if (OnDataArrive != null)
			{
				if (_transfer_encoding == TransferEncoding.Chunked)
				{
					if (_next_chunck_size == 0)
					{
						_next_chunck_size = this.GetChunkLength(buf);
					}
					else
					{
						if (buf.Length == _next_chunck_size)
						{
							OnDataArrive(this, new EventArgs<byte[]>(buf));
						}
						else
						{
							Log.Logger(this).Error("Receive Chunk size {0} not equals to expect {1}", buf.Length, _next_chunck_size);
						}
						_next_chunck_size = 0;
					}
				}
				else
				{
					OnDataArrive(this, new EventArgs<byte[]>(buf));
				}
			}
		}

		/// <summary>
		/// Runs the read loop on the thread pool and blocks on each read. IsRunning becomes true
		/// only once the task starts, so it can still read false just after Start returns.
		/// </summary>
		private void RecvData(Action<byte[]> on_data_arrive)
		{
			Task.Run(() =>
				{
					IsRunning = true;

					while (IsRunning)
					{
						var buffer = this.ReadData().Result;

						if (buffer == null || buffer.Length == 0)
						{
							IsRunning = false;
							break;
						}
						on_data_arrive(buffer);
					}
				});
		}

		private void RecvDataRN(Action<byte[]> on_data_arrive)
		{
			Task.Run(() =>
				{
					IsRunning = true;

					while (IsRunning)
					{
						// Chooses the payload read when a chunk size is pending, and otherwise
						// reads the next size line.
						var buffer = (_next_chunck_size > 0 ? this.ReadChunkPayload(_next_chunck_size) : this.ReadDataToNextRN()).Result;

						if (buffer == null || buffer.Length == 0)
						{
							IsRunning = false;
							break;
						}
						on_data_arrive(buffer);
					}
				});
		}

		/// <summary>
		/// Delivers each block that ends in a blank line, without the delimiter.
		/// </summary>
		private void RecvDataRNRN(Action<byte[]> on_data_arrive)
		{
			Task.Run(() =>
				{
					IsRunning = true;

					while (IsRunning)
					{
						var buffer = this.ReadDataToNextRNRN().Result;

						if (buffer == null || buffer.Length == 0)
						{
							IsRunning = false;
							break;
						}
						on_data_arrive(buffer);
					}
				});
		}

		/// <summary>
		/// The optional Ntrip-GGA line sits before the final CRLF, and that final CRLF ends the
		/// header. Without GGA, the Authorization line is followed directly by the blank line.
		/// </summary>
		private string BuildRequestStr()
		{
			var gga_str = "";

			if (_send_gga)
			{
				gga_str = string.Format(CultureInfo.InvariantCulture, "Ntrip-GGA: {0}\r\n", this.GetGGAString());
			}

			return string.Format(
				CultureInfo.InvariantCulture,
				"GET {0} HTTP/1.1\r\nHost: {1}:{2}\r\nNtrip-Version: Ntrip/2.0\r\nUser-Agent: {3}\r\nConnection: close\r\nAuthorization: Basic {4}\r\n{5}\r\n",
				_configer.MountPoint,
			_configer.Caster,
			_configer.Port,
			_user_agent,
			this.GetBaseEncodedUser(_configer.User, _configer.Password),
			gga_str);
		}

		private string GetBaseEncodedUser(string user, string password)
		{
			// Builds "user:password" as ASCII, where characters outside ASCII become '?', and then
			// Base64-encodes it.
			return Convert.ToBase64String(System.Text.ASCIIEncoding.ASCII.GetBytes(string.Format("{0}:{1}", user, password)));
		}

		private string GetGGAString()
		{
			var now = DateTime.UtcNow;

			// Lays out UTC time as hhmmss, latitude as ddmm.mmmmmmmm and longitude as
			// dddmm.mmmmmmmm, followed by fixed fields and the height. For example, lat 50.09
			// gives "5005.40000000,N". The seconds are whole, so they print as "07.00".
			var message = string.Format(CultureInfo.InvariantCulture, "GPGGA,{0:00}{1:00}{2:00.00},{3:00}{4:00.00000000},{5},{6:000}{7:00.00000000},{8},1,05,0.19,+00400,M,{9:00.000},M,,",
			now.Hour,
			now.Minute,
			now.Second,
			_lat_deg,
			_lat_min,
			_flag_n,
			_lon_deg,
			_lon_min,
			_flag_e,
			_height
		);

			// The checksum covers only the text between '$' and '*'.
			var message_check_sum = this.CalcultateCheckSum(message);

			return string.Format(CultureInfo.InvariantCulture, "${0}*{1}\r\n", message, message_check_sum);
		}

		/// <summary>
		/// XORs every byte and prints the result as two uppercase hex digits.
		/// </summary>
		private string CalcultateCheckSum(string string_to_check)
		{
			var check_sum = 0;

			foreach (byte ascii_value in System.Text.ASCIIEncoding.ASCII.GetBytes(string_to_check))
			{
				check_sum ^= ascii_value;
			}

			return string.Format(CultureInfo.InvariantCulture, "{0:X2}", check_sum);
		}

		/// <summary>
		/// Parses the hex size before any ';' extension. For example, "1a;x" gives 26. Text that is
		/// not hex throws, which ends the receive loop.
		/// </summary>
		private int GetChunkLength(byte[] buf)
		{
			for (var i = 0; i < buf.Length; i++)
			{
				if (buf[i] == ';')
				{
					return Convert.ToInt32(System.Text.ASCIIEncoding.ASCII.GetString(buf, 0, i), 16);
				}
			}

			return Convert.ToInt32(System.Text.ASCIIEncoding.ASCII.GetString(buf, 0, buf.Length), 16);
		}

		/// <summary>
		/// Degree and minute parts written by SetPosition and read by GetGGAString.
		/// </summary>
		private int _lon_deg;
		private int _lat_deg;
		private double _lon_min;
		private double _lat_min;

		private double _lon;
		private double _lat;
		private double _height;

		private enum TransferEncoding
		{
			None,
			Chunked
		}
	}
}
