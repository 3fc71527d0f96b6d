/*
 * Declares the six-value GRADE enumeration in the TorleRen namespace.
 */
namespace TorleRen
{
	public enum GRADE { EIGHTDOT, GRADE0, CBC, GRADE1, GRADE15, GRADE2};
}
