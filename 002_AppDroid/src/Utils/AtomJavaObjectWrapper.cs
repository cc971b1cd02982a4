/*
 * Holds one managed value inside a Java.Lang.Object subclass; Value returns what the constructor
 * received.
 */
using Java.Lang;
using Object = Java.Lang.Object;

namespace App.Droid.Utils
{
	public class AtomJavaObjectWrapper<T> : Object
	{
		private T _value;

		public AtomJavaObjectWrapper(T managedValue)
		{
			_value = managedValue;
		}

		public T Value
		{
			get { return _value; }
		}
	}
}
