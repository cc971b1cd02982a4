/*
 * Carries one undoable edit for CommandManager: the IRedoUndo target, the kind of action, the new
 * and old objects and an index. The default actions in CommandManager read these fields and write
 * the index back, so one instance is shared and changed across do, undo and redo.
 */
using System;
using System.Text;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    [Code(Developers.Peter)]
    public class ActionArgs : EventArgs
    {
        public IRedoUndo operObj;
        public ActionType actionType;
        public object newObj;
        public object oldObj;
        /// <summary>
        /// The shorter constructors set this to -1. The default Insert and Remove results overwrite
        /// it, so a removed object can later be put back at the same index.
        /// </summary>
        public int position;

        public ActionArgs(IRedoUndo operObj, ActionType type, object newObj, object oldObj, int pos)
        {
            this.operObj = operObj;
            this.actionType = type;
            this.newObj = newObj;
            this.oldObj = oldObj;
            position = pos;
        }

        public ActionArgs(IRedoUndo operObj, ActionType type, object obj, int pos)
            : this(operObj, type, obj, null, pos)
        {
        }

        public ActionArgs(IRedoUndo operObj, ActionType type, object obj)
            : this(operObj, type, obj, null, -1)
        {
        }

        public ActionArgs(IRedoUndo operObj, ActionType type, object objnew, object objold)
            : this(operObj, type, objnew, objold, -1)
        {
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(operObj);
            sb.Append('\t');
            sb.Append(actionType);
            sb.Append('\t');
            sb.Append(newObj);
            sb.Append('\t');
            sb.Append(oldObj);

            return sb.ToString();
        }
    }
}
