// Stand-in for Android.Bluetooth (Mono.Android) and the radio at the other end: the phone's adapter,
// its paired devices (PHONE_BT_PAIRED, default FT-817ND), each a stand-in FT-817ND that takes
// 5-byte CAT frames over an RFCOMM socket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PhoneStandIn;

namespace Android.Bluetooth
{
	public class BluetoothAdapter : Java.Lang.Object
	{
		/// <summary>The phone's adapter: always present.</summary>
		public static BluetoothAdapter DefaultAdapter => new BluetoothAdapter();

		public bool IsEnabled => Phone.Bluetooth;

		/// <summary>
		/// Does nothing and always returns true.
		/// </summary>
		public bool CancelDiscovery() => true;

		public ICollection<BluetoothDevice> BondedDevices =>
			(Environment.GetEnvironmentVariable("PHONE_BT_PAIRED") ?? "FT-817ND").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
				.Select(name => new BluetoothDevice(name)).ToList();
	}

	public class BluetoothDevice : Java.Lang.Object
	{
		internal BluetoothDevice(string name) => Name = name;

		public string Name { get; }

		/// <summary>
		/// The service UUID is ignored; the socket is tied only to the device name.
		/// </summary>
		public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(Name);
	}

	public class BluetoothSocket : Java.Lang.Object
	{
		readonly string device;
		Ft817 radio;

		internal BluetoothSocket(string device) => this.device = device;

		public void Connect()
		{
			if (!Phone.Bluetooth)
				throw new IOException("Bluetooth is off");
			radio = new Ft817(device);
		}

		public Stream OutputStream => radio ?? throw new IOException("socket not connected");

		public Stream InputStream => radio ?? throw new IOException("socket not connected");

		public void Close() => radio = null;
	}

	/// <summary>A stand-in FT-817ND: its frequency (in 10 Hz, BCD) and mode outlive a connection.</summary>
	internal class Ft817 : Stream
	{
		static readonly Dictionary<string, (byte[] Frequency, byte Mode)> radios = new Dictionary<string, (byte[], byte)>();
		readonly string name;
		readonly List<byte> frame = new List<byte>();
		readonly Queue<byte> answer = new Queue<byte>();

		internal Ft817(string name)
		{
			this.name = name;
			lock (radios)
				if (!radios.ContainsKey(name))
					radios[name] = (new byte[] { 0x01, 0x42, 0x00, 0x00 }, 0x01);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
			{
				frame.Add(buffer[i]);
				if (frame.Count == 5)
				{
					Command(frame.ToArray());
					frame.Clear();
				}
			}
		}

		void Command(byte[] cat)
		{
			lock (radios)
			{
				var state = radios[name];
				switch (cat[4])
				{
					case 0x01:
						state.Frequency = cat.Take(4).ToArray();
						radios[name] = state;
						string digits = string.Concat(state.Frequency.Select(b => b.ToString("X2")));
						Phone.Report(string.Format("[FT-817ND] frequency set to {0}.{1}.{2} MHz", int.Parse(digits.Substring(0, 3)), digits.Substring(3, 3), digits.Substring(6, 2)));
						break;
					case 0x03:
						foreach (var b in state.Frequency.Append(state.Mode))
							answer.Enqueue(b);
						break;
				}
			}
		}

		/// <summary>
		/// Returns 0 at once when no answer is queued, while the input stream of an Android
		/// Bluetooth socket blocks until data arrives.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			int n = 0;
			while (n < count && answer.Count > 0)
				buffer[offset + n++] = answer.Dequeue();
			return n;
		}

		public override bool CanRead => true;
		public override bool CanSeek => false;
		public override bool CanWrite => true;
		public override long Length => throw new NotSupportedException();
		public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		public override void Flush() { }
		public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
		public override void SetLength(long value) => throw new NotSupportedException();
	}
}
