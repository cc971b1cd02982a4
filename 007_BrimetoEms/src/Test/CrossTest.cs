/*
 * Keeps a process-wide registry of test cases behind a lazily created singleton, and declares
 * marker attributes for fixtures and methods. AddTestCases scans the given types for the fixture
 * attribute. For each one it builds an instance through its first declared constructor, wraps it
 * in a CrossTestCase and registers it by name. Names stay unique, so a second case with the same
 * name is dropped. The result writer and task scheduler are not held here but forwarded to the
 * CrossTestMaker singleton, which this class's constructor seeds with a logging writer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Storage;

namespace Brimeto.Ems.Test
{
	[Code(Developers.Joshua)]
	public class CrossTest : IEnumerable<CrossTestCase>
	{
		/// <summary>
		/// Volatile so a thread taking the unlocked null check in Instance sees an instance that
		/// another thread has fully published.
		/// </summary>
		private 		static volatile CrossTest 	_instance = null;
		private 		static readonly object		_syncRoot = new object();

		/// <summary>
		/// Registered cases in insertion order; AddTestCase keeps their names unique.
		/// </summary>
		private List<CrossTestCase>	_test_cases = new List<CrossTestCase>();

		public static CrossTest Instance
		{
			get
			{
				if ( _instance == null ) // avoid firing a lock
				{
					lock ( _syncRoot ) // lock when there is a chance of null
					{
						if ( _instance == null ) // ensure still null
						{
							_instance =  new CrossTest();
						}
					}
				}
				return _instance;
			}
		}
		/// <summary>
		/// Private, so only Instance creates it; installing a logging writer here lets WriteResult
		/// work before any SetResultWriter call.
		/// </summary>
		CrossTest()
		{
			// set the default value first.
			this.SetResultWriter( (s) => { Brimeto.Ems.Cross.Log.Logger<CrossTest>( this ).Info( s ); } );
		}

		/// <summary>
		/// The writer is stored on CrossTestMaker, so it replaces the writer for every later
		/// WriteResult, not just for this registry.
		/// </summary>
		public void SetResultWriter( Action<string> writer )
		{
			CrossTestMaker.Instance.ResultWriter = writer;
		}

		public void SetTaskScheduler( TaskScheduler scheduler )
		{
			CrossTestMaker.Instance.TaskScheduler = scheduler;
		}

		/// <summary>
		/// Linear search with ordinal, case-sensitive string equality; returns null when no case
		/// has that name.
		/// </summary>
		public CrossTestCase FindTestCase( string name )
		{
			return _test_cases.Find( (CrossTestCase tc) =>
			{
				return tc.Name.Equals( name );
			} );
		}

		//-------------------------------------------------------------------------
		public void AddTestCases( Type[] types )
		{
			// An empty array is accepted and adds nothing.
			if ( types == null )
			{
				throw new ArgumentException( );
			}

			foreach ( Type type in types )
			{
				// Passing false means the attribute must sit on the type itself, not on a base
				// class.
				if ( (type.GetTypeInfo().GetCustomAttribute( typeof(CrossTestFixtureAttribute), false ) != null) )
				{
					// DeclaredConstructors includes non-public ones, and the break keeps only the
					// first; Invoke(null) passes no arguments, so that constructor must be
					// parameterless.
					foreach ( var constructorInfo in type.GetTypeInfo().DeclaredConstructors )
					{
						// The return value is ignored, so a fixture whose case name is already
						// registered is not added.
						AddTestCase( new CrossTestCase( constructorInfo.Invoke( null ) ) );
						break;
					}
				}
			}
		}

		//-------------------------------------------------------------------------
		public bool AddTestCase( CrossTestCase test_case )
		{
			if ( test_case == null )
			{
				throw new ArgumentException( );
			}
			// Example: with "Login" already present, adding another "Login" returns false and
			// leaves the list unchanged.
			if ( _test_cases.Find( (CrossTestCase tc) =>
			{
				return tc.Name.Equals( test_case.Name );
			} ) != null )
			{
				return false;
			}

			_test_cases.Add( test_case );
			return true;
		}

		//-------------------------------------------------------------------------
		public void RemoveTestCase( string name )
		{
			// An unknown name does nothing; a found case is disposed before it is removed.
			CrossTestCase tour = _test_cases.Find( (CrossTestCase tc) =>
			{
				return tc.Name.Equals( name );
			} );
			if ( tour != null )
			{
				tour.Dispose( );
				_test_cases.Remove( tour );
			}
		}

		//-------------------------------------------------------------------------
		public void Clear( )
		{
			// Every case is disposed before the list is emptied.
			foreach ( CrossTestCase tc in _test_cases )
			{
				tc.Dispose( );
			}
			_test_cases.Clear( );
		}

		//-------------------------------------------------------------------------
		public void WriteResult( string str )
		{
			CrossTestMaker.Instance.ResultWriter( str );
		}

		//-------------------------------------------------------------------------
		public IEnumerator<CrossTestCase> GetEnumerator( )
		{
			// Enumerates the live list, so adding or removing cases during a foreach makes List's
			// enumerator throw InvalidOperationException.
			return ( _test_cases.GetEnumerator( ) );
		}

		//-------------------------------------------------------------------------
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator( )
		{
			return GetEnumerator( );
		}
	}

	/// <summary>
	/// AddTestCases looks for this class marker to decide which types become test cases.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class,
						  AllowMultiple = false, Inherited = false )]
	[Code(Developers.Joshua)]
	public class CrossTestFixtureAttribute : System.Attribute
	{
		public CrossTestFixtureAttribute( )
		{
		}
	}

	/// <summary>
	/// Like the method markers below, this allows one use per method, is not inherited, and is not
	/// read anywhere in this class.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Method,
						  AllowMultiple = false, Inherited = false )]
	[Code(Developers.Joshua)]
	public class CrossTestAttribute : System.Attribute
	{
		public CrossTestAttribute( )
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Method,
						  AllowMultiple = false, Inherited = false )]
	[Code(Developers.Joshua)]
	public class CrossSetUpAttribute : System.Attribute
	{
		public CrossSetUpAttribute( )
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Method,
						  AllowMultiple = false, Inherited = false )]
	[Code(Developers.Joshua)]
	public class CrossTearDownAttribute : System.Attribute
	{
		public CrossTearDownAttribute( )
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Method,
						  AllowMultiple = false, Inherited = false )]
	[Code(Developers.Joshua)]
	public class CrossTestCaseStartAttribute : System.Attribute
	{
		public CrossTestCaseStartAttribute( )
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Method,
						  AllowMultiple = false, Inherited = false )]
	[Code(Developers.Joshua)]
	public class CrossTestCaseStopAttribute : System.Attribute
	{
		public CrossTestCaseStopAttribute( )
		{
		}
	}


}
