// Stand-in for the interfaces of the configurator's host, the server's design core
// (MasterOpc.Engine, not available here). The host itself is not rebuilt: example/ plays its part.
using System.Collections;
using DarkGray.OpcServer;

namespace MasterOpc.Engine
{
	public interface ISchemerItem
	{
		IStandartItemProperties OpcProperties { get; }
	}

	public interface ISchemeLibrary
	{
		string Name { get; }
		string DisplayName { get; }
		ICollection PersistElements { get; }
	}

	/// <summary>
	/// The design core's library manager; the header collections hold the configurator's
	/// LibraryHeader objects.
	/// </summary>
	public interface ISchemeLibraryManager
	{
		ISchemeLibrary FindSchemeLibrary(string name);
		ICollection DriverSchemeLibraryHeaders { get; }
		ICollection CustomSchemeLibraryHeaders { get; }
	}

	public interface IDesignCore
	{
		ISchemeLibraryManager SchemeLibraryManager { get; }
		void AddMessage(string text);
	}

	/// <summary>
	/// What the host's tree view, property grid and menus ask of an editor.
	/// </summary>
	public interface ISchemeEditor
	{
		object SelectedObject { get; }
		bool IsActionExecuteable(string actionKind);
		void ExecuteAction(string actionKind, params object[] args);
		IEnumerable ElementsMenuItems { get; }
		IEnumerable DriverLibraryMenuItems { get; }
		IEnumerable CustomLibraryMenuItems { get; }
	}

	public static class ActionKind
	{
		public const string MoveUp = "MoveUp";
		public const string MoveDown = "MoveDown";
		public const string StoreLibrary = "StoreLibrary";
		public const string LoadLibrary = "LoadLibrary";
		public const string SortByName = "SortByName";
		public const string SortByReverseName = "SortByReverseName";
		public const string Copy = "Copy";
		public const string Paste = "Paste";
		public const string Remove = "Remove";
		public const string Duplicate = "Duplicate";
		public const string InsertCardItems = "InsertCardItems";
		public const string IncrementProperties = "IncrementProperties";
	}
}
