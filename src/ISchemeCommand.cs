namespace MasterOpc.Configurator
{
	/// <summary>
	/// Интерфейс единичных команд в рамках сервиса SchemeCommands
	/// </summary>
	public interface	ISchemeCommand
	{
		void	Execute();
		void	Undo();
		bool	IsDone	{ get; }

	}
}
