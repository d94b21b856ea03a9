namespace MasterOpc.Configurator
{
	/// <summary>
	/// Сервис, который позволит определять, что где-либо что-то изменилось.
	/// </summary>
	public interface	IChangeTickKeeper
	{
		long ChangeTick { get; set; }
		void UpdateNow(string marker);
		void Check();
	}
}
