/*
 * Keeps an undo list and a redo list of commands, each pairing an ActionArgs with optional do and
 * undo delegates. DoNewCommand records and runs a new command and empties the redo list. UnDo and
 * ReDo move the last command from one list to the other and then run it, so both lists act as
 * stacks whose top is the end. Commands without delegates fall back to default Insert and Remove
 * calls on the IRedoUndo target.
 */
using System.Collections.Generic;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    [Code(Developers.Peter)]
    public class CommandManager
    {
        public const int DefaustSteps = 200;

        /// <summary>
        /// Checked only when DoNewCommand runs. Each call trims just the one oldest entry, so the
        /// undo list settles at MaxRedoUndoSteps + 1 entries. For example, with 200, a list of 201
        /// drops its first entry and then grows back to 201.
        /// </summary>
        public int MaxRedoUndoSteps;
        private List<ActionCommand> ReDoActionStack;
        private List<ActionCommand> UnDoActionStack;

        public CommandManager()
            : this(DefaustSteps)
        {
        }

        public CommandManager(int maxRedoUndoSteps)
        {
            ReDoActionStack = new List<ActionCommand>();
            UnDoActionStack = new List<ActionCommand>();
            MaxRedoUndoSteps = maxRedoUndoSteps;
        }

        public bool DoNewCommand(ActionArgs param, ActionDelegate action, ActionDelegate unDoAction)
        {
            ActionCommand cmd = new ActionCommand(param, action, unDoAction);

            if (UnDoActionStack.Count > MaxRedoUndoSteps)
            {
                UnDoActionStack.RemoveAt(0);
            }

            // The command is pushed before it runs, so it stays undoable even when Do returns
            // false. A new command also discards every redo entry.
            UnDoActionStack.Add(cmd);
            ReDoActionStack.Clear();

            return cmd.Do();
        }

        public bool DoNewCommand(ActionArgs param)
        {
            return DoNewCommand(param, null, null);
        }

        public bool UnDo()
        {
            if (!CanUnDo)
            {
                return false;
            }

            ActionCommand cmd = UnDoActionStack[UnDoActionStack.Count - 1];
            UnDoActionStack.RemoveAt(UnDoActionStack.Count - 1);
            // The command moves to the redo list whether or not its undo succeeds; the result is
            // only returned.
            ReDoActionStack.Add(cmd);
            return cmd.UnDo();
        }

        public bool ReDo()
        {
            if (!CanReDo)
            {
                return false;
            }

            ActionCommand cmd = ReDoActionStack[ReDoActionStack.Count - 1];
            ReDoActionStack.RemoveAt(ReDoActionStack.Count - 1);
            UnDoActionStack.Add(cmd);
            return cmd.Do();
        }

        public bool CanUnDo
        {
            get { return UnDoActionStack.Count != 0; }
        }

        public bool CanReDo
        {
            get { return ReDoActionStack.Count != 0; }
        }

        public class ActionCommand
        {
            private ActionArgs param;
            private ActionDelegate doAction;
            private ActionDelegate unDoAction;

            internal ActionCommand(ActionArgs param, ActionDelegate doAction, ActionDelegate unDoAction)
            {
                this.param = param;
                this.doAction = doAction;
                this.unDoAction = unDoAction;
            }

            internal bool Do()
            {
                if (doAction != null)
                {
                    return doAction(param);
                }
                else
                {
                    return actionDo(param);
                }
            }

            private bool actionDo(ActionArgs param)
            {
                int pos = -1;

                // A -1 from Insert or Remove counts as failure. An unknown action type also
                // returns false, because pos stays -1.
                switch (param.actionType)
                {
                    case ActionType.Add:
                        pos = param.operObj.Insert(param.newObj, param.position);
                        param.position = pos;
                        break;

                    // The index that Remove reports is kept so that actionUndo can insert the
                    // object back at the same place.
                    case ActionType.Remove:
                        pos = param.operObj.Remove(param.newObj);
                        param.position = pos;
                        break;

                    // Removes oldObj and inserts newObj at the index it left. If oldObj is not
                    // found, nothing is inserted. param.position is left unchanged.
                    case ActionType.Update:
                        pos = param.operObj.Remove(param.oldObj);
                        if (pos != -1)
                        {
                            pos = param.operObj.Insert(param.newObj, pos);
                        }

                        break;
                }

                return pos != -1;
            }

            internal bool UnDo()
            {
                if (unDoAction != null)
                {
                    return unDoAction(param);
                }
                else
                {
                    return actionUndo(param);
                }
            }

            /// <summary>
            /// Mirrors actionDo: an Add is undone by removing newObj, a Remove by inserting newObj
            /// at the stored index, and an Update by putting oldObj back where newObj was.
            /// </summary>
            private bool actionUndo(ActionArgs param)
            {
                int pos = -1;

                switch (param.actionType)
                {
                    case ActionType.Add:
                        {
                            pos = param.operObj.Remove(param.newObj);
                            param.position = pos;
                        }

                        break;

                    case ActionType.Remove:
                        {
                            pos = param.operObj.Insert(param.newObj, param.position);
                            param.position = pos;
                        }

                        break;

                    case ActionType.Update:
                        {
                            pos = param.operObj.Remove(param.newObj);
                            if (pos != -1)
                            {
                                pos = param.operObj.Insert(param.oldObj, pos);
                            }
                        }

                        break;
                }

                return pos != -1;
            }

            public override string ToString()
            {
                return param.ToString();
            }
        }
    }
}
