using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// The 8 MiB buffer a client shares with one translator window: the file
	/// &lt;temp folder&gt;/obmetro_&lt;hWnd&gt;_&lt;client process id&gt;.map, mapped by both sides.
	/// A request is written at offset 0, so only one request at a time may use it. All frames of
	/// this process that talk to the same window share one buffer; the last to leave removes it,
	/// and the end of the process removes those still open.
	/// </summary>
	public class ObmetroSharedMemory
	{
		public const int Size = 8388608;

		private static readonly Dictionary<string, ObmetroSharedMemory> m_Open = new Dictionary<string, ObmetroSharedMemory>();

		private readonly string m_FilePath;
		private MemoryMappedFile m_File;
		private MemoryMappedViewAccessor m_View;
		private IntPtr m_Base;
		private int m_Users;
		private int m_InRequest;

		static ObmetroSharedMemory()
		{
			AppDomain.CurrentDomain.ProcessExit += delegate
			{
				lock (m_Open)
				{
					foreach (ObmetroSharedMemory memory in m_Open.Values)
						memory.Remove();
					m_Open.Clear();
				}
			};
		}

		private ObmetroSharedMemory(string filePath)
		{
			m_FilePath = filePath;
			m_File = MemoryMappedFile.CreateFromFile(filePath, FileMode.OpenOrCreate, null, Size, MemoryMappedFileAccess.ReadWrite);
			m_View = m_File.CreateViewAccessor(0, Size);
			m_Base = new IntPtr(m_View.SafeMemoryMappedViewHandle.DangerousGetHandle().ToInt64() + m_View.PointerOffset);
		}

		/// <summary>
		/// The buffer for the window, mapped when this process has none for it yet.
		/// </summary>
		internal static ObmetroSharedMemory Attach(IntPtr hWnd, int clientProcessId)
		{
			string filePath = Path.Combine(Path.GetTempPath(), string.Format("obmetro_{0}_{1}.map", hWnd.ToInt64(), clientProcessId));
			lock (m_Open)
			{
				ObmetroSharedMemory memory;
				if (!m_Open.TryGetValue(filePath, out memory))
				{
					memory = new ObmetroSharedMemory(filePath);
					m_Open.Add(filePath, memory);
				}
				memory.m_Users++;
				return memory;
			}
		}

		/// <summary>
		/// One user leaves. The last runs beforeRemoval (to tell the window) before the buffer is
		/// unmapped and its file deleted.
		/// </summary>
		internal void Detach(Action beforeRemoval)
		{
			lock (m_Open)
			{
				if (--m_Users > 0)
					return;
				m_Open.Remove(m_FilePath);
				try
				{
					beforeRemoval();
				}
				finally
				{
					Remove();
				}
			}
		}

		private void Remove()
		{
			m_View.Dispose();
			m_File.Dispose();
			File.Delete(m_FilePath);
		}

		/// <summary>
		/// The address of the byte at offset in this process.
		/// </summary>
		public IntPtr InternalAtOffset(int offset)
		{
			return new IntPtr(m_Base.ToInt64() + offset);
		}

		/// <summary>
		/// Claims the buffer for one request; false while another request has it.
		/// </summary>
		internal bool TryBeginRequest()
		{
			return Interlocked.CompareExchange(ref m_InRequest, 1, 0) == 0;
		}

		internal void EndRequest()
		{
			Interlocked.Exchange(ref m_InRequest, 0);
		}

		internal bool InRequest
		{
			get { return Volatile.Read(ref m_InRequest) != 0; }
		}
	}
}
