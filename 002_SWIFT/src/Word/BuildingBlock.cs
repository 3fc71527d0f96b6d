/*
 * Wraps a Word building block and reuses the wrapper the pool already holds for the same raw
 * object. Insert converts the target range to its raw interop form and wraps the returned range in
 * the same pool. Name and ValueDontUse read straight through to the raw object.
 */
using System;

namespace SWIFT.Word
{

public class BuildingBlock
{
    // *** Class Fields *** //
	private EntryGuard m_Pool;
	private Microsoft.Office.Interop.Word.BuildingBlock m_Raw;

    // *** Class Properties And Methods *** //
	private BuildingBlock(EntryGuard pool, Microsoft.Office.Interop.Word.BuildingBlock raw)
	{
		m_Pool = pool;
		m_Raw = raw;
		m_Pool.Add(this, raw);
	}

	internal static BuildingBlock Wrap(EntryGuard pool, Microsoft.Office.Interop.Word.BuildingBlock raw)
	{
		if (pool.Contains(raw))
		{
			return (BuildingBlock)pool.GetWrapper(raw);
		}
		return new BuildingBlock(pool, raw);
	}

	public string Name { get { return m_Raw.Name; } }
	public string ValueDontUse { get { return m_Raw.Value; } }

	public Range Insert(Range Where, ref object RichText)
	{
		// Where.Raw passes the underlying interop range, and the result is wrapped through
		// Range.Wrap with this pool.
		return Range.Wrap(m_Pool, m_Raw.Insert(Where.Raw, ref RichText));
	}
} // BuildingBlock
} // namespace SWIFT.Word
