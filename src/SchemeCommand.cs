namespace MasterOpc.Configurator
{
    using System.Xml.Serialization;

    public class SchemeCommand : ISchemeCommand
    {

        /// <summary>
        /// if command was executed, and not canceled, returns true
        /// </summary>
        public bool IsDone
        {
            get
            {
                return isDone;
            }
        }

        /// <summary>
        /// If command was not already executed, or was canceled, it will be executed.
        /// Otherwise nothing happend
        /// </summary>
        public void Execute()
        {
            // Execute runs once; a second call does nothing until Undo.
            if (!isDone)
            {
                DoExecute();
                isDone = true;
            }
        }

        /// <summary>
        /// The realization of command performing the functionality
        /// </summary>
        protected virtual void DoExecute()
        {
        }

        /// <summary>
        /// If command was executed, and not Undone, it will be undone
        /// </summary>
        public void Undo()
        {
            if (isDone)
            {
                DoUndo();
                isDone = false;
            }
        }

        /// <summary>
        /// The realization of command undoing the functionality
        /// </summary>
        protected virtual void DoUndo()
        {
        }

        protected bool isDone;
    }

    public class RemoveCommand : SchemeCommand
    {
        /// <summary>
        /// Create new command
        /// </summary>
        /// <param name="collection">Collection there removemement need be done</param>
        /// <param name="element">Desired element to remove</param>
        public RemoveCommand(IElementCollection collection, ISchemeElement element)
        {
            this.collection = collection;
            this.element = element;
        }

        /// <summary>
        /// Perform command - remove the element from collection
        /// </summary>
        protected override void DoExecute()
        {
            collection.Remove(element);
        }

        /// <summary>
        /// Undo puts the removed element back into the collection it was removed from.
        /// </summary>
        protected override void DoUndo()
        {
            collection.Add(element);
        }

        private IElementCollection collection;
        private ISchemeElement element;
    }
}
