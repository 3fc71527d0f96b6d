/*
 * Wraps Word's Templates collection and reuses the wrapper the pool already holds for the same raw
 * object. Enumerating it goes through TemplatesEnumerator, so each item comes out as a pooled
 * Template wrapper.
 */
using System;

// Project-based using clauses
using System.Collections;

namespace SWIFT.Word
{

public class Templates
{
    // *** Class Fields *** //
	private EntryGuard m_Pool;
	private Microsoft.Office.Interop.Word.Templates m_Raw;

    // *** Class Properties And Methods *** //
	private Templates(EntryGuard pool, Microsoft.Office.Interop.Word.Templates raw)
	{
		m_Pool = pool;
		m_Raw = raw;
		// Registers the wrapper so that a later Wrap of the same collection returns this instance.
		m_Pool.Add(this, raw);
	}

	internal static Templates Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.Templates raw)
	{
		if (pool.Contains(raw))
		{
			return (Templates)pool.GetWrapper(raw);
		}
		return new Templates(pool, raw);
	}

	public IEnumerator GetEnumerator() { return TemplatesEnumerator.Wrap(m_Pool, m_Raw.GetEnumerator()); }
} // Templates
} // namespace SWIFT.Word
