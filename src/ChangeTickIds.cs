namespace MasterOpc.Configurator
{
	/// <summary>
	/// Summary description for ChangeTickIds.
	/// </summary>
	public class ChangeTickIds
	{
		public ChangeTickIds()
		{
		}

		/// <summary>
		/// The key used to mark changes of the whole project configuration.
		/// </summary>
		public static string ProjectConfigurationId = "ProjectConfigurationId";
	}
}
