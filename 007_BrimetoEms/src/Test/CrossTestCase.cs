using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Storage;

namespace Brimeto.Ems.Test
{
    /// <summary>
    /// One [CrossTestFixture] object and its [CrossTest] methods, each wrapped as a handler that
    /// runs it on the maker's scheduler and writes "name: passed" or "name: failed: reason".
    /// [CrossSetUp] methods run when the case starts, [CrossTearDown] methods when it stops.
    /// </summary>
    [Code(Developers.Joshua)]
    public class CrossTestCase : IEnumerable<CrossTestCase.Entry>, IDisposable
    {
        public class Entry
        {
            public string name;
            public EventHandler handler;
        }

        private readonly object fixture;
        private readonly List<Entry> tests;

        public CrossTestCase(object fixture)
        {
            Requires.NotNull(fixture, "fixture");
            this.fixture = fixture;
            Name = fixture.GetType().Name;
            tests = Methods(typeof(CrossTestAttribute))
                .Select(m => new Entry { name = m.Name, handler = (sender, e) => Run(m) })
                .ToList();
        }

        public string Name { get; private set; }

        public int Count
        {
            get { return tests.Count; }
        }

        public void OnTestCaseStart()
        {
            foreach (var m in Methods(typeof(CrossSetUpAttribute)))
                m.Invoke(fixture, null);
        }

        public void OnTestCaseStop()
        {
            foreach (var m in Methods(typeof(CrossTearDownAttribute)))
                m.Invoke(fixture, null);
        }

        public IEnumerator<Entry> GetEnumerator()
        {
            return tests.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            var disposable = fixture as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        private IEnumerable<MethodInfo> Methods(Type attribute)
        {
            return fixture.GetType().GetTypeInfo().DeclaredMethods.Where(m => m.GetCustomAttribute(attribute, false) != null);
        }

        private void Run(MethodInfo method)
        {
            var maker = CrossTestMaker.Instance;
            Task.Factory.StartNew(() =>
            {
                var result = method.Invoke(fixture, null) as Task;
                if (result != null)
                    result.Wait();
            }, System.Threading.CancellationToken.None, TaskCreationOptions.None, maker.TaskScheduler)
            .ContinueWith(t => maker.ResultWriter(t.IsFaulted
                    ? method.Name + ": failed: " + t.Exception.GetBaseException().Message
                    : method.Name + ": passed"),
                System.Threading.CancellationToken.None, TaskContinuationOptions.None, maker.TaskScheduler);
        }
    }
}
