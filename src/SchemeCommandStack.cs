/*
 * A thin typed wrapper around a non-generic Stack of scheme commands: the last command pushed is
 * the first popped.
 */
using TorteBex.Library;
using System.Collections;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class SchemeCommandStack 
	{ 
		Stack commands = new Stack();

		public void Push(ISchemeCommand command)
		{
			commands.Push(command);
		}

		public ISchemeCommand Pop()
		{
			// Stack.Pop throws InvalidOperationException when the stack is empty, so check IsEmpty
			// first.
			return (ISchemeCommand)commands.Pop();
		}

		public bool IsEmpty
		{
			get
			{ 
				return commands.Count <= 0;
			}
		}
		public void Clear()
		{
			commands.Clear();
		}
	}
}
