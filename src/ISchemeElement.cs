using System;

using MasterOpc.Configurator;
using MasterOpc.Engine;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Узел дерева конфигурации
	/// </summary>
	public interface ISchemeElement : ICloneable
	{
		ISchemeElementData				Data				{ get; }
		ISchemeTreeElement				TreeElement			{ get; }
		ISchemeTreeServices				TreeServices		{ get; }
		ISchemeElementServices			Services			{ get; }
		ISchemerItem					SchemerItem			{ get; }

		/// <summary>
		/// Клонируем с установкой нового родителя
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		ISchemeElement Clone(ISchemeElement parent);
	}
}
