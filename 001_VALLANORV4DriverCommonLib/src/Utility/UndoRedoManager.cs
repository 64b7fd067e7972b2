/*
 * Keeps two command stacks so that changes to a value of type T can be undone and redone in order.
 * Do runs a command, records it and clears the redo history. Undo and Redo move the most recent
 * command between the stacks, call its Undo or Do on the value passed in, and return the result.
 */
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    internal class UndoRedoManager<T>
    {
        private Stack<IUndoableCommand<T>> _Undo;
        private Stack<IUndoableCommand<T>> _Redo;

        public int UndoCount { get { return _Undo.Count; } }
        public int RedoCount { get { return _Redo.Count; } }
        public UndoRedoManager()
        {
            Reset();
        }

        public void Reset()
        {
            _Undo = new Stack<IUndoableCommand<T>>();
            _Redo = new Stack<IUndoableCommand<T>>();
        }

        /** Perform a command which will than be stored for potential Undoing */
        public T Do(IUndoableCommand<T> cmd, T input)
        {
            // cmd.Do runs before either stack changes, so if it throws, both stacks are left as
            // they were.
            T output = cmd.Do(input);
            _Undo.Push(cmd);
            _Redo.Clear();
            return output;
        }

        public T Undo(T input)
        {
            if (_Undo.Count > 0)
            {
                IUndoableCommand<T> cmd = _Undo.Pop();
                T output = cmd.Undo(input);
                _Redo.Push(cmd);
                return output;
            }
            // With nothing to undo, the input is returned unchanged; Redo behaves the same way
            // when its stack is empty.
            return input;
        }

        public T Redo(T input)
        {
            if (_Redo.Count > 0)
            {
                IUndoableCommand<T> cmd = _Redo.Pop();
                T output = cmd.Do(input);
                _Undo.Push(cmd);
                return output;
            }
            return input;
        }
    }
}
