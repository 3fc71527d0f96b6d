/*
 * Wraps a Word interop AddIn for the rest of the program. Wrap reuses the wrapper the pool already
 * holds for the same raw object; otherwise it makes a new one, which registers itself. The
 * properties read and write straight through to the raw object.
 */
using System;

namespace SWIFT.Word
{

public class AddIn
{
    // *** Class Fields *** //
	private EntryGuard m_Pool;
	private Microsoft.Office.Interop.Word.AddIn m_Raw;

    // *** Class Properties And Methods *** //
	private AddIn(EntryGuard pool, Microsoft.Office.Interop.Word.AddIn raw)
	{
		m_Pool = pool;
		m_Raw = raw;
		// Registering here is what lets later Wrap calls find and reuse this wrapper.
		m_Pool.Add(this, raw);
	}

	internal static AddIn Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.AddIn raw)
	{
		if (pool.Contains(raw))
		{
			return (AddIn)pool.GetWrapper(raw);
		}
		return new AddIn(pool, raw);
	}

	public string Name { get { return m_Raw.Name; } }
	public string Path { get { return m_Raw.Path; } }
	public bool Installed { get { return m_Raw.Installed; } set { m_Raw.Installed = value; } }
} // AddIn
} // namespace SWIFT.Word
