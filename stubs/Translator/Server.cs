// Stands in for the braille translator's frame window and its .NET request handling. A plain
// stand-in: it translates nothing.
//
// The frame window (class DBTFrame, title "Fenmeno Braille Translator") is registered with
// libuser32's RegisterWindow; libuser32 calls WindowProc on a thread of its own per message. A client
// (ObmetroFrame) creates <temp>/obmetro_<hwnd>_<clientPid>.map and hands it over with
// APP_OPEN_FILE_MAPPING and APP_MAP_VIEW_OF_FILE (wParam = clientPid); APP_DISCONNECT unmaps it.
// A request (msg in [WM_APP+100, WM_APP+1000), wParam = size of its struct, lParam = clientPid) lies
// at offset 0 of the client's map with every whole 32-bit word XORed with
// 0x734228 ^ hwnd ^ (offset - 1) ^ clientPid; the same XOR restores it. The answer is an
// OBMETRO_DOTNET_ERROR value, output fields are written back in plain form, and while one request
// runs every other gets OBMETRO_DOTNET_ERROR_BUSY (996).
//
// Output folder: $SWIFT_TRANSLATOR_OUT, default <temp>/swift-translator; its log is translator.log
// there. The program exits when the process that started it and every client are gone, or after
// $SWIFT_TRANSLATOR_IDLE_MINUTES (default 60) without a message.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Threading;
using VeldeZo.SYRERIO;
using VeldeZo.SYRERIO.wm;

namespace Translator
{
	static class Server
	{
		public const string FrameClass = "DBTFrame";
		public const string FrameTitle = "Fenmeno Braille Translator";

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate IntPtr WndProc(IntPtr hwnd, uint msg, UIntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		static extern IntPtr RegisterWindow(string cls, string title, WndProc proc);

		[DllImport("user32.dll")]
		static extern void UnregisterWindow(IntPtr hwnd);

		class Client
		{
			public string MapPath;
			public MemoryMappedFile Map;
			public MemoryMappedViewAccessor View;
		}

		static readonly WndProc proc = WindowProc; // kept alive for libuser32
		static readonly Dictionary<int, Client> clients = new Dictionary<int, Client>();
		static readonly ManualResetEvent quit = new ManualResetEvent(false);
		static readonly object logLock = new object();
		static int busy;
		static long lastMessageTicks = DateTime.UtcNow.Ticks;
		static string logFile;

		public static string OutputFolder { get; private set; }

		public static int Run()
		{
			OutputFolder = Environment.GetEnvironmentVariable("SWIFT_TRANSLATOR_OUT");
			if (string.IsNullOrEmpty(OutputFolder))
				OutputFolder = Path.Combine(Path.GetTempPath(), "swift-translator");
			OutputFolder = Path.GetFullPath(OutputFolder);
			Directory.CreateDirectory(OutputFolder);
			logFile = Path.Combine(OutputFolder, "translator.log");

			IntPtr hwnd = RegisterWindow(FrameClass, FrameTitle, proc);
			if (hwnd == IntPtr.Zero)
			{
				Console.Error.WriteLine("Translator: could not register the frame window");
				return 1;
			}
			try
			{
				Console.WriteLine("Translator stand-in (translates nothing): window {0}, output folder {1}, log {2}", hwnd, OutputFolder, logFile);
			}
			catch (IOException)
			{
				// Nobody reads its output: the log has it.
			}
			Log(string.Format("started, pid {0}, window {1}, output folder {2}", Process.GetCurrentProcess().Id, hwnd, OutputFolder));

			new Thread(Watch) { IsBackground = true }.Start();
			quit.WaitOne();
			UnregisterWindow(hwnd);
			lock (clients)
			{
				foreach (Client c in clients.Values)
					Unmap(c);
				clients.Clear();
			}
			Log("stopped");
			return 0;
		}

		public static void Log(string line)
		{
			line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + line;
			lock (logLock)
				File.AppendAllText(logFile, line + Environment.NewLine);
		}

		static IntPtr WindowProc(IntPtr hwnd, uint msg, UIntPtr wParam, IntPtr lParam)
		{
			Interlocked.Exchange(ref lastMessageTicks, DateTime.UtcNow.Ticks);
			try
			{
				return (IntPtr)(int)Dispatch((int)hwnd, msg, wParam.ToUInt64(), lParam.ToInt64());
			}
			catch (Exception e)
			{
				Log(string.Format("message 0x{0:X}: {1}", msg, e));
				return (IntPtr)(int)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_EXCEPTION;
			}
		}

		static OBMETRO_DOTNET_ERROR Dispatch(int hwnd, uint msg, ulong wParam, long lParam)
		{
			switch ((OBMETRO_WM_DOTNET)msg)
			{
				case OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_APP_OPEN_FILE_MAPPING:
					return OpenMapping(hwnd, (int)wParam, lParam);
				case OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_APP_MAP_VIEW_OF_FILE:
					return MapView((int)wParam);
				case OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET_APP_DISCONNECT:
					return Disconnect((int)wParam);
			}
			if (msg < (uint)OBMETRO_WM_DOTNET.WM_APP + 100 || msg >= (uint)OBMETRO_WM_DOTNET.OBMETRO_WM_DOTNET__END)
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK; // not the API's: nothing to do
			if (Interlocked.CompareExchange(ref busy, 1, 0) != 0)
			{
				Log(string.Format("request 0x{0:X} from {1}: busy", msg, lParam));
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_BUSY;
			}
			try
			{
				return Request(hwnd, msg, wParam, (int)lParam);
			}
			finally
			{
				Interlocked.Exchange(ref busy, 0);
			}
		}

		static string MapPath(int hwnd, int clientPid)
		{
			return Path.Combine(Path.GetTempPath(), "obmetro_" + hwnd + "_" + clientPid + ".map");
		}

		static OBMETRO_DOTNET_ERROR OpenMapping(int hwnd, int clientPid, long size)
		{
			string path = MapPath(hwnd, clientPid);
			if (!File.Exists(path) || new FileInfo(path).Length < size || size < ObmetroSharedMemory.Size)
			{
				Log(string.Format("client {0}: no shared memory {1} of {2} bytes", clientPid, path, size));
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM;
			}
			lock (clients)
			{
				Client old;
				if (clients.TryGetValue(clientPid, out old))
					Unmap(old);
				clients[clientPid] = new Client { MapPath = path };
				WatchProcess(clientPid);
			}
			Log(string.Format("client {0}: shared memory {1}", clientPid, path));
			return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK;
		}

		static OBMETRO_DOTNET_ERROR MapView(int clientPid)
		{
			lock (clients)
			{
				Client c;
				if (!clients.TryGetValue(clientPid, out c))
					return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM;
				if (c.View == null)
				{
					c.Map = MemoryMappedFile.CreateFromFile(c.MapPath, FileMode.Open, null, 0, MemoryMappedFileAccess.ReadWrite);
					c.View = c.Map.CreateViewAccessor(0, ObmetroSharedMemory.Size, MemoryMappedFileAccess.ReadWrite);
				}
			}
			return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK;
		}

		static OBMETRO_DOTNET_ERROR Disconnect(int clientPid)
		{
			lock (clients)
			{
				Client c;
				if (clients.TryGetValue(clientPid, out c))
				{
					Unmap(c);
					clients.Remove(clientPid);
					Log(string.Format("client {0}: disconnected", clientPid));
				}
			}
			return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_OK;
		}

		static void Unmap(Client c)
		{
			if (c.View != null)
				c.View.Dispose();
			if (c.Map != null)
				c.Map.Dispose();
			c.View = null;
			c.Map = null;
		}

		/// <summary>
		/// Reads the request from the client's map, undoes the client's encoding, runs it and writes
		/// the struct back in plain form.
		/// </summary>
		static OBMETRO_DOTNET_ERROR Request(int hwnd, uint msg, ulong size, int clientPid)
		{
			MemoryMappedViewAccessor view;
			lock (clients)
			{
				Client c;
				view = clients.TryGetValue(clientPid, out c) ? c.View : null;
			}
			if (view == null)
			{
				Log(string.Format("request 0x{0:X} from {1}: no shared memory mapped", msg, clientPid));
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM;
			}
			if (size < 8 || size > ObmetroSharedMemory.Size)
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM_SIZE;
			byte[] buf = new byte[size];
			view.ReadArray(0, buf, 0, buf.Length);
			for (int offset = 0; offset + 4 <= buf.Length; offset += 4)
			{
				int word = BitConverter.ToInt32(buf, offset) ^ 0x734228 ^ hwnd ^ (offset - 1) ^ clientPid;
				Array.Copy(BitConverter.GetBytes(word), 0, buf, offset, 4);
			}
			if (BitConverter.ToUInt32(buf, 0) != msg)
			{
				Log(string.Format("request 0x{0:X} from {1}: the request does not decode", msg, clientPid));
				return OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_PARAM_FORMAT;
			}
			OBMETRO_DOTNET_ERROR result = Requests.Run(msg, buf);
			lock (clients)
			{
				// Another frame of the client may have handed the same file over again while the
				// request ran, which replaced the view: the results go to the current one.
				Client c;
				if (clients.TryGetValue(clientPid, out c) && c.View != null)
					c.View.WriteArray(0, buf, 0, buf.Length);
			}
			Log(string.Format("request 0x{0:X} from {1}: {2}", msg, clientPid, result));
			return result;
		}

		// ---- staying alive only while someone may talk to it

		static readonly List<int> watched = new List<int>();

		static void WatchProcess(int pid)
		{
			lock (watched)
			{
				if (!watched.Contains(pid))
					watched.Add(pid);
			}
		}

		static void Watch()
		{
			int parent = ParentPid();
			if (parent > 1)
				WatchProcess(parent);
			double idleMinutes;
			if (!double.TryParse(Environment.GetEnvironmentVariable("SWIFT_TRANSLATOR_IDLE_MINUTES"), NumberStyles.Float, CultureInfo.InvariantCulture, out idleMinutes) || idleMinutes <= 0)
				idleMinutes = 60;
			for (;;)
			{
				Thread.Sleep(2000);
				bool anyoneAlive;
				lock (watched)
				{
					watched.RemoveAll(pid => !ProcessAlive(pid));
					anyoneAlive = watched.Count > 0;
				}
				if (!anyoneAlive && parent > 1)
				{
					Log("the process that started it and its clients are gone: exiting");
					break;
				}
				if (new TimeSpan(DateTime.UtcNow.Ticks - Interlocked.Read(ref lastMessageTicks)).TotalMinutes >= idleMinutes && busy == 0)
				{
					Log(string.Format("no message for {0} minutes: exiting", idleMinutes));
					break;
				}
			}
			quit.Set();
		}

		static string[] StatFields(int pid)
		{
			try
			{
				string stat = File.ReadAllText("/proc/" + pid + "/stat");
				// pid (comm) state ppid ...: comm may hold spaces, so split after its ')'.
				return stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
			}
			catch (IOException)
			{
				return null;
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
		}

		static int ParentPid()
		{
			string[] f = StatFields(Process.GetCurrentProcess().Id);
			return f == null ? 0 : int.Parse(f[1], CultureInfo.InvariantCulture);
		}

		static bool ProcessAlive(int pid)
		{
			string[] f = StatFields(pid);
			return f != null && f[0] != "Z" && f[0] != "X";
		}
	}
}
