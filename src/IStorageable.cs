namespace MasterOpc.Configurator
{
	/// <summary>
	/// Интерфейс сервиса, являющийся хранилищем для настроек плагина.
	/// </summary>
	public interface	IStorageable
	{
		ITypesStorage		Context				{ get; }
		ICategoryStorage	CategoryContext		{ get; }
		IImagesStorage		ImagesContext		{ get; }
	}
}
