using System;

// Project-based using clauses
using System.Collections;

namespace SWIFT.Word
{

/// <summary>
/// Adapts the raw AddIns enumerator so that Current returns AddIn wrappers from the shared pool.
/// MoveNext and Reset pass straight through to the raw enumerator.
/// </summary>
public class AddInsEnumerator : IEnumerator
{
    // *** Class Fields *** //
	private EntryGuard m_Pool;
	private IEnumerator m_Raw;

    // *** Class Properties And Methods *** //
	private AddInsEnumerator(EntryGuard pool, IEnumerator raw)
	{
		m_Pool = pool;
		// Unlike the item wrappers, the constructor does not add itself to the pool, so Wrap
		// returns a new enumerator unless this raw one was registered elsewhere.
		m_Raw = raw;
	}

	internal static AddInsEnumerator Wrap(EntryGuard pool, IEnumerator raw)
	{
		if (pool.Contains(raw))
		{
			return (AddInsEnumerator)pool.GetWrapper(raw);
		}
		return new AddInsEnumerator(pool, raw);
	}

	/// <summary>
	/// Every read wraps the current item again; the pool lookup in AddIn.Wrap keeps returning the
	/// same wrapper.
	/// </summary>
	public object Current { get { return AddIn.Wrap(m_Pool, (Microsoft.Office.Interop.Word.AddIn)(m_Raw.Current)); } }
	public void Reset() { m_Raw.Reset(); }
	public bool MoveNext() { return m_Raw.MoveNext(); }
} // AddInsEnumerator
} // namespace SWIFT.Word
