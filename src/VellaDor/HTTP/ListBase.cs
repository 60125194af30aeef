/*
 * Fills itself from a JSON array: one new T per child, filled by its SetProperties and appended
 * after any existing items.
 */
using System.Collections.Generic;
using SimpleJSON;
namespace VellaDor.HTTP
{
	public class ListBase<T> : List<T> where T : Base
	{
		public ListBase ()
		{
		}

		public void SetProperties(JSONNode node){
			foreach (JSONNode item in node.Childs) {
				T obj = System.Activator.CreateInstance<T> ();
				obj.SetProperties (item);
				this.Add (obj);
			}
		}
	}
}
