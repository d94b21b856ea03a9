// Stand-in for the OPC server toolkit DarkGray.OpcServer (not available here): the interfaces
// that the configurator's browse space and item properties implement, and the toolkit's copy of
// an item's standard properties.
using System;

namespace DarkGray.OpcServer
{
	public interface ICommonStandartItemProperties
	{
		string Description { get; set; }
		bool IsReadable { get; set; }
		bool IsWriteable { get; set; }
		TimeSpan MinScanRate { get; set; }
		string TrueName { get; set; }
		string FalseName { get; set; }
	}

	public interface IDiscreteStandartItemProperties
	{
		Type ValueType { get; set; }
	}

	public interface IAnalogStandartItemProperties
	{
		double LowEu { get; set; }
		double HighEu { get; set; }
		double LowInstrumentBound { get; set; }
		double HighInstrumentBound { get; set; }
		string EuUnits { get; set; }
		string[] EuInfo { get; set; }
	}

	public interface IStandartItemProperties : ICommonStandartItemProperties,
		IDiscreteStandartItemProperties, IAnalogStandartItemProperties
	{
	}

	public interface IBrowseItemProperty
	{
		string ItemID { get; }
		string Description { get; }
		object Value { get; }
		int PropertyID { get; }
		Type ValueType { get; }
	}

	public interface IBrowseTreeSpaceItem
	{
		string Name { get; }
		string FullName { get; }
		bool IsDaItem { get; }
		bool IsHdaItem { get; }
		bool IsDaGroup { get; }
		bool IsHdaGroup { get; }
		IBrowseItemProperty[] Properties { get; }
		IStandartItemProperties StandardProperties { get; }
	}

	public interface IBrowseTreeSpace
	{
		IBrowseTreeSpaceItem BrowseItem(string fullName);
		IBrowseTreeSpaceItem[] BrowseChilds(string fullName);
	}

	/// <summary>
	/// A copy of an item's standard properties, taken when it is built.
	/// </summary>
	public class BrowseStandardItemProperties : IStandartItemProperties
	{
		private string description;
		private bool isReadable;
		private bool isWriteable;
		private TimeSpan minScanRate;
		private string trueName;
		private string falseName;
		private Type valueType;
		private double lowEu;
		private double highEu;
		private double lowInstrumentBound;
		private double highInstrumentBound;
		private string euUnits;
		private string[] euInfo;

		public BrowseStandardItemProperties(IStandartItemProperties source)
		{
			description = source.Description;
			isReadable = source.IsReadable;
			isWriteable = source.IsWriteable;
			minScanRate = source.MinScanRate;
			trueName = source.TrueName;
			falseName = source.FalseName;
			valueType = source.ValueType;
			lowEu = source.LowEu;
			highEu = source.HighEu;
			lowInstrumentBound = source.LowInstrumentBound;
			highInstrumentBound = source.HighInstrumentBound;
			euUnits = source.EuUnits;
			euInfo = source.EuInfo;
		}

		public string Description { get { return description; } set { description = value; } }
		public bool IsReadable { get { return isReadable; } set { isReadable = value; } }
		public bool IsWriteable { get { return isWriteable; } set { isWriteable = value; } }
		public TimeSpan MinScanRate { get { return minScanRate; } set { minScanRate = value; } }
		public string TrueName { get { return trueName; } set { trueName = value; } }
		public string FalseName { get { return falseName; } set { falseName = value; } }
		public Type ValueType { get { return valueType; } set { valueType = value; } }
		public double LowEu { get { return lowEu; } set { lowEu = value; } }
		public double HighEu { get { return highEu; } set { highEu = value; } }
		public double LowInstrumentBound { get { return lowInstrumentBound; } set { lowInstrumentBound = value; } }
		public double HighInstrumentBound { get { return highInstrumentBound; } set { highInstrumentBound = value; } }
		public string EuUnits { get { return euUnits; } set { euUnits = value; } }
		public string[] EuInfo { get { return euInfo; } set { euInfo = value; } }
	}
}
