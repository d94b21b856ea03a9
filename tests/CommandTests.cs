/*
 * Removes and pastes children of the meter through RemoveCommand and PasteCommand and undoes them
 * through the stack. Undo puts the removed element back in its old place, and a command can
 * execute again after an undo.
 */
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class CommandTests
	{
		[Fact]
		public void RemoveAndPasteCommandsUndoThroughTheStack()
		{
			Sample sample = new Sample();
			SchemeElement meter = sample["COM-порт.Счётчик"];
			SchemeCommandStack stack = new SchemeCommandStack();

			RemoveCommand remove = new RemoveCommand(meter.ChildElements, sample["COM-порт.Счётчик.Флаг"]);
			remove.Execute();
			stack.Push(remove);
			Assert.Equal(new string[] { "Регистр1", "Регистр" }, Sample.Names(meter));
			stack.Pop().Undo();
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг" }, Sample.Names(meter));
			remove.Execute();
			Assert.Equal(new string[] { "Регистр1", "Регистр" }, Sample.Names(meter));

			PasteCommand paste = new PasteCommand(meter, sample["COM-порт.Счётчик.Регистр"]);
			stack.Push(paste);
			paste.Execute();
			Assert.Equal(3, meter.ChildElements.Count);
			// The pasted copy gets its own Id, different from the Id of the source register.
			Assert.NotEqual(meter.ChildElements[1].Data.Id, meter.ChildElements[2].Data.Id);
			stack.Pop().Undo();
			Assert.Equal(2, meter.ChildElements.Count);
			Assert.True(stack.IsEmpty);
		}
	}
}
