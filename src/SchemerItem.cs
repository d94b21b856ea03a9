/*
 * Adapts a scheme element to the schemer item interface. Its standard item properties are created
 * from the element on first access and reused afterwards.
 */
using MasterOpc.Engine;

namespace MasterOpc.Configurator
{
	public class SchemerItem : ISchemerItem
	{
		ISchemeElement element;
		public SchemerItem(ISchemeElement element)
		{
			this.element = element;
		}
		DarkGray.OpcServer.IStandartItemProperties _OpcProperties;

		#region ISchemerItem Members
		public DarkGray.OpcServer.IStandartItemProperties OpcProperties
		{ 
			get
			{ 
				if (_OpcProperties == null)
				{
					_OpcProperties = new StandartItemProperties(element);
				}
				return _OpcProperties;
			}
		}
		#endregion
	}
}
