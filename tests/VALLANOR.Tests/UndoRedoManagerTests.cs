/*
 * Runs a do, undo and redo sequence on a list of strings through the undo-redo manager. Append
 * adds its item on Do and removes it on Undo, and the same list is passed to every call.
 */
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Utility;
using Xunit;

namespace VALLANOR.Tests
{
    public class UndoRedoManagerTests
    {
        private class Append : IUndoableCommand<List<string>>
        {
            private readonly string item;
            public Append(string item) { this.item = item; }
            public List<string> Do(List<string> input) { input.Add(item); return input; }
            public List<string> Undo(List<string> input) { input.Remove(item); return input; }
        }

        [Fact]
        public void DoUndoRedo()
        {
            var manager = new UndoRedoManager<List<string>>();
            var list = new List<string>();

            manager.Do(new Append("a"), list);
            manager.Do(new Append("b"), list);
            manager.Undo(list);
            Assert.Equal(new[] { "a" }, list);
            Assert.Equal(1, manager.RedoCount);

            manager.Redo(list);
            Assert.Equal(new[] { "a", "b" }, list);

            manager.Undo(list);
            // A new Do after an Undo empties the redo history, so the next Redo changes nothing
            // and returns the list it was given.
            manager.Do(new Append("c"), list);
            Assert.Equal(0, manager.RedoCount);
            Assert.Equal(list, manager.Redo(list));
            Assert.Equal(new[] { "a", "c" }, list);
        }
    }
}
