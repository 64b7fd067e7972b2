/*
 * Checks the window stack: Push places a view model on top and opens its window, and closing pops
 * it. FakeFactory and FakeWindow write every show, modal show and close to a shared log, and
 * Dialog adds a cleanup entry. Together these record the order the stack runs them in.
 * WindowViewModelStackController.Current is shared between tests, so each test compares against
 * the view model found on top before its own pushes.
 */
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using Xunit;

namespace VALLANOR.Tests
{
    public class WindowViewModelStackControllerTests
    {
        private class FakeWindow : IWindow
        {
            public readonly List<string> Log;
            public readonly string Id;
            public FakeWindow(string id, List<string> log) { Id = id; Log = log; }
            public void ShowDialog() { Log.Add("modal " + Id); }
            public void Show() { Log.Add("show " + Id); }
            public void ReActivate() { }
            public void Close() { Log.Add("close " + Id); }
            public object DataContext { get; set; }
            public object Handle { get { return this; } }
        }

        private class FakeFactory : IWindowFactory
        {
            public readonly List<string> Log = new List<string>();
            public IWindow CreateWindow(string identifier, object userData = null) { return new FakeWindow(identifier, Log); }
        }

        /// <summary>
        /// Cleanup writes to its window's log, so the log shows cleanup happens before that window
        /// closes.
        /// </summary>
        private class Dialog : WindowViewModel
        {
            public Dialog(string id) : base(id) { }
            public override void Cleanup() { ((FakeWindow)Window).Log.Add("cleanup " + WindowId); }
        }

        [Fact]
        public void PushShowsTheFactoryViewAndCloseLeavesTheStackInOrder()
        {
            var factory = new FakeFactory();
            // Push without a window asks this factory for one, so the factory's log gathers every
            // window's entries.
            ServiceLocator.Default = ServiceProvider.Default;
            ServiceProvider.Default.AddService<IWindowFactory>(factory);
            var stack = WindowViewModelStackController.Current;
            var below = stack.Top;
            var first = new Dialog("FIRST");
            var second = new Dialog("SECOND");
            var closed = new List<WindowViewModel>();
            first.OnClosed += vm => closed.Add(vm);
            second.OnClosed += vm => closed.Add(vm);

            // From the log, false shows the window without blocking and true shows it modally.
            stack.Push(first, false);
            stack.Push(second, true);
            Assert.Same(second, stack.Top);
            Assert.Same(second, second.Window.DataContext);

            // Save gives OK, marks the view model closed and pops it, leaving first on top.
            second.Save();
            Assert.Equal(WindowResult.OK, second.Result);
            Assert.True(second.IsClosed);
            Assert.Same(first, stack.Top);
            // Closing second a second time adds nothing: the log holds one cleanup and one close
            // for it.
            second.Close();
            first.Cancel();
            Assert.Same(below, stack.Top);
            Assert.Equal(new WindowViewModel[] { second, first }, closed);
            Assert.Equal(WindowResult.Cancel, first.Result);
            // Each closing runs cleanup first and closes the window after it, in the order the
            // dialogs were closed.
            Assert.Equal(new[] { "show FIRST", "modal SECOND", "cleanup SECOND", "close SECOND", "cleanup FIRST", "close FIRST" }, factory.Log);
        }

        [Fact]
        public void ClosingADialogBelowTheTopKeepsTheTop()
        {
            var stack = WindowViewModelStackController.Current;
            var log = new List<string>();
            var lower = new Dialog("LOWER");
            var upper = new Dialog("UPPER");
            // This overload takes the window directly, so no factory needs to be registered.
            stack.Push(lower, new FakeWindow("LOWER", log), false);
            stack.Push(upper, new FakeWindow("UPPER", log), false);

            // Closing the lower dialog removes it without changing the top; upper stays on top
            // until it closes itself.
            lower.Close();
            Assert.Same(upper, stack.Top);
            upper.Close();
            Assert.NotSame(upper, stack.Top);
            Assert.NotSame(lower, stack.Top);
        }
    }
}
