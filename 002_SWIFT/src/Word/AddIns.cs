/*
 * Wraps Word's AddIns collection and reuses the wrapper the pool already holds for the same raw
 * object. Enumerating it goes through AddInsEnumerator, so each item comes out as a pooled AddIn
 * wrapper.
 */
using System;

// Project-based using clauses
using System.Collections;

namespace SWIFT.Word
{

public class AddIns
{
    // *** Class Fields *** //
	private EntryGuard m_Pool;
	private Microsoft.Office.Interop.Word.AddIns m_Raw;

    // *** Class Properties And Methods *** //
	private AddIns(EntryGuard pool, Microsoft.Office.Interop.Word.AddIns raw)
	{
		m_Pool = pool;
		m_Raw = raw;
		// Registers the wrapper so that a later Wrap of the same collection returns this instance.
		m_Pool.Add(this, raw);
	}

	internal static AddIns Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.AddIns raw)
	{
		if (pool.Contains(raw))
		{
			return (AddIns)pool.GetWrapper(raw);
		}
		return new AddIns(pool, raw);
	}

	public IEnumerator GetEnumerator() { return AddInsEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
} // AddIns
} // namespace SWIFT.Word
