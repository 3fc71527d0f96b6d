/*
 * Adapts the raw Templates enumerator so that Current returns Template wrappers from the same
 * pool. MoveNext and Reset forward to the raw enumerator, and the WordApplication alias is never
 * used.
 */
using System;

// Project-based using clauses
using WordApplication = Microsoft.Office.Interop.Word.Application;
using System.Collections;

namespace SWIFT.Word
{

public class TemplatesEnumerator : IEnumerator
{
    // *** Class Fields *** //
	private EntryGuard m_Pool;
	private IEnumerator m_Raw;

    // *** Class Properties And Methods *** //
	private TemplatesEnumerator(EntryGuard pool, IEnumerator raw)
	{
        m_Pool = pool;
		// The constructor does not register the enumerator in the pool, so Wrap makes a new one
		// unless this raw enumerator was registered elsewhere.
		m_Raw = raw;
	}

	internal static TemplatesEnumerator Wrap(EntryGuard pool, IEnumerator raw)
	{
		if (pool.Contains(raw))
		{
			return (TemplatesEnumerator)pool.GetWrapper(raw);
		}
		return new TemplatesEnumerator(pool, raw);
	}

	/// <summary>
	/// The cast throws InvalidCastException if an item is not a Word Template.
	/// </summary>
	public object Current { get { return Template.Wrap(m_Pool, (Microsoft.Office.Interop.Word.Template)(m_Raw.Current)); } }
	public void Reset() { m_Raw.Reset(); }
	public bool MoveNext() { return m_Raw.MoveNext(); }
} // TemplatesEnumerator
} // namespace SWIFT.Word
