// Stand-in for UnityScript.Lang.Array, the script language's dynamic array, as its callers use it.
// See README.md.
namespace UnityScript.Lang
{
	public class Array
	{
		readonly object[] items;
		public Array(object[] items) { this.items = items; }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
	}
}
