namespace Brimeto.Types
{
	partial class RelationList<T>
	{
		/// <summary>
		/// Like Remove, the removed item's Parent is cleared.
		/// </summary>
		public virtual void RemoveAt(int index)
		{
			var item = theList[index];
			theList.RemoveAt(index);
			ClearParent(item);
		}
	}
}
