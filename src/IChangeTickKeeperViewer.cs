using System.Collections;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Интерфейс необходим только для дебугерских целей, не используется в реальном коде
	/// </summary>
	public interface	IChangeTickKeeperViewer
	{
		long					ChangeTick_Raw		{ get; }
		ICollection				Sources				{ get; }
		string					LastUpdateMarker	{ get; }
	}
}
