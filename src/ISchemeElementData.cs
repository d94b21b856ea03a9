/*
 * Describes the data side of a configuration tree element: its description, id, property sets,
 * methods, references, OPC DA and HDA kind flags and run-state flags. TreeImagesManager reads the
 * kind and run-state flags to pick a tree icon.
 */
using System;
using AlvaVio.MasterOpc.Common;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Данные о свойствах и методах элемента конфигурации
	/// </summary>
	public interface ISchemeElementData : ICloneable
	{
		IPersistElement					PersistElement			{ get; }
		IElementDescription				Description				{ get; set; }
		
		string							Id						{ get; set; }
		
		string							Category				{ get; }
		string							Kind					{ get; }

		IProperty[]						Properties				{ get; }
		IProperty[]						AllProperties			{ get; }
		IProperty[]						DisplayProperties		{ get; }
		IRuntimeProperty[]				RuntimeProperties		{ get; }

		ISchemeElementMethod[]			Methods					{ get; }

		bool							IsReferencesContainer	{ get; }
		ISchemeElement[]				References				{ get; }

		bool							IsDaItem				{ get; }
		bool							IsHdaItem				{ get; }
		bool							IsDaGroup				{ get; }
		bool							IsHdaGroup				{ get; }

		bool							IsMonoliteRuntime		{ get; }

		/// <summary>
		/// TreeImagesManager looks for a running-state icon only when IsStartable and IsStarted are
		/// both true.
		/// </summary>
		bool							IsStartable				{ get; }
		bool							IsStarted				{ get; set; }
		bool							IsPermanentStarted		{ get; set; }
	}


	public interface	ISchemeElementMethod
	{
		string			Name			{ get; }
		string			DisplayName		{ get; }

	}
}
