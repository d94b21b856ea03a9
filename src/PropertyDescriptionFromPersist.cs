/*
 * Builds a property description by merging a persisted description with a built-in standard one
 * matched by StandartKind. For each field the constructor takes the persisted value when it is not
 * empty, otherwise the standard value, otherwise a fixed default; boolean and integer fields
 * arrive as text and are parsed. The standard table is built once in a static initializer and
 * searched linearly. The value type comes from a named type reference resolved through
 * ITypesStorage, else from the persisted or standard type, else TypeDescription.Default.
 */
using System;
using System.Collections;
using ALVAVIOSystem.Library;
using MasterOpc.Configurator;
using PrilaNo.Diagnostics;

namespace MasterOpc.Configurator
{
	public class PropertyDescriptionFromPersist: PropertyDescription
	{
		/// <summary>
		/// Built once during type initialization; an exception thrown while building it surfaces as
		/// TypeInitializationException on later use of the class.
		/// </summary>
		private static readonly PersistPropertyDescription[] StandardPropertyDescriptions = MakeStandardPropertyDescriptions();

		/// <summary>
		/// Each block fills one PersistPropertyDescription with text fields, so booleans must read
		/// true or false and OpcId must be digits for MakeBool and MakeInt to parse them later.
		/// </summary>
		private static PersistPropertyDescription[] MakeStandardPropertyDescriptions()
		{
			ArrayList list = new ArrayList();
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsHdaGroup";
				// Only the four OPC kind flags carry a DefaultValue; a persisted description of
				// one of these kinds that leaves DefaultValue empty inherits this true.
				pd.DefaultValue			= "true";
				pd.Description			= "Является ли элемент OPC HDA группой";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "OPC HDA группа";
				pd.IsReadOnly			= "false";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				// Names follow the Standard. prefix plus kind pattern, e.g. Standard.IsHdaGroup;
				// the constructor uses this Name whenever the persisted one is empty.
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				// The standard Type is used only when the persisted description has neither a
				// TypeRef nor its own Type.
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsHdaItem";
				pd.DefaultValue			= "true";
				pd.Description			= "Является ли элемент OPC HDA переменной";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "OPC HDA переменная";
				pd.IsReadOnly			= "false";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsDaItem";
				pd.DefaultValue			= "true";
				pd.Description			= "Является ли элемент OPC переменной";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "OPC DA переменная";
				pd.IsReadOnly			= "false";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsDaGroup";
				pd.DefaultValue			= "true";
				pd.Description			= "Должна ли группа быть видимой в OPC клиенте";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "OPC DA группа";
				pd.IsReadOnly			= "false";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "Description";
				pd.Description			= "Описание переменной";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Описание";
				pd.IsReadOnly			= "false";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "true";
				pd.Name					= "Standard." + pd.StandartKind;
				// OpcId is kept as text and parsed by MakeInt, so a persisted description of this
				// kind without its own OpcId gets 101.
				pd.OpcId				= 101.ToString();
				pd.Type					= TypeFromString("string");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsReadable";
				pd.Description			= "Доступна ли переменная для чтения";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Чтение";
				// Unlike the entries above, IsReadOnly here is true, which the constructor adopts
				// unless the persisted value overrides it.
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "true";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsWriteable";
				pd.Description			= "Доступна ли переменная для записи";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Запись";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "true";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "ValueType";
				pd.Description			= "Тип данных";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Тип данных";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "true";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= 1.ToString();
				pd.Type					= TypeFromString("string");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "EuInfo";
				pd.Description			= "Имена перечислимых значений ";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Перечисление";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "true";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= 8.ToString();
				pd.Type					= TypeFromString("string");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsStartable";
				pd.Description			= "Способен ли элемент запускаться/останавливаться независимо от остальной конфигурации";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Независимая работа";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsPermanentStarted";
				pd.Description			= "Стартовать ли текущий элемент при общем старте";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Работа?";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= "IsMonoliteRuntime";
				pd.Description			= "Элемент вместе с дочерними элементами должен запускаться или останавливаться одним куском";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Монолитность";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("bool");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				// TreeImagesManager takes the DefaultValue of a description with this kind as an
				// image id; this entry sets none, so an icon id must come from the persisted
				// description.
				pd.StandartKind			= PropertyDescription.StandardKinds.TreeImage;
				pd.Description			= "Значок для дерева переменных";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Значок";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("string");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				// Looked up before the TreeImage kind, and only for elements that are both
				// startable and started.
				pd.StandartKind			= PropertyDescription.StandardKinds.StartableTreeImage;
				pd.Description			= "Значок для дерева переменных в режиме исполнения";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Значок в режиме исполнения";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= null;
				pd.Type					= TypeFromString("string");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= PropertyDescription.StandardKinds.ContactOpenLabel;
				pd.Description			= "Только для логических переменных. Строка, представляющая открытое (zero) состояние";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Название для FALSE";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= 107.ToString();
				pd.Type					= TypeFromString("string");
				list.Add(pd);
			}
			{
				PersistPropertyDescription pd = new PersistPropertyDescription();
				pd.StandartKind			= PropertyDescription.StandardKinds.ContactCloseLabel;
				pd.Description			= "Только для логических переменных. Строка, представляющая закрытое (non-zero) состояние";
				pd.DisplayCategory		= "Стандартные";
				pd.DisplayName			= "Название для TRUE";
				pd.IsReadOnly			= "true";
				pd.IsRuntime			= "false";
				pd.IsVisible			= "false";
				pd.Name					= "Standard." + pd.StandartKind;
				pd.OpcId				= 106.ToString();
				pd.Type					= TypeFromString("string");
				list.Add(pd);
			}
			// The typed ToArray builds a PersistPropertyDescription array in insertion order,
			// which is the order GetStandardDescription scans.
			return (PersistPropertyDescription[])list.ToArray(typeof(PersistPropertyDescription));
		}

		private static TypeDescription TypeFromString(string type)
		{
			return TypeDescription.GetSimpleTypeDescription(type);
		}

		/// <summary>
		/// Returns the first entry whose StandartKind equals the argument by case-sensitive string
		/// equality; a null or unknown kind yields PersistPropertyDescription.Empty instead of
		/// null, and the constructor reads its fields without a null check.
		/// </summary>
		private static PersistPropertyDescription GetStandardDescription(string standardKind)
		{
			foreach (PersistPropertyDescription pd in StandardPropertyDescriptions)
			{
				if (pd.StandartKind == standardKind)
					return pd;
			}
			return PersistPropertyDescription.Empty;
		}

		private static Random random = new Random();

		/// <summary>
		/// Precedence per field is persisted, then standard, then default. Example: persist has
		/// StandartKind Description, Name Note and nothing else; Name becomes Note, DisplayName the
		/// standard display name, IsVisible true from the standard entry and OpcId 101.
		/// </summary>
		public PropertyDescriptionFromPersist(PersistPropertyDescription persist, ITypesStorage TypesStorage)
		{
			// Стандартное описание
			PersistPropertyDescription mixer = GetStandardDescription(persist.StandartKind);
			StandartKind		= MakeString(persist.StandartKind,		mixer.StandartKind, 	null);
			DefaultValue		= MakeString(persist.DefaultValue,		mixer.DefaultValue, 	null);
			Description			= MakeString(persist.Description,		mixer.Description, 		null);
			DisplayCategory		= MakeString(persist.DisplayCategory,	mixer.DisplayCategory, 	null);
			// When neither side names the property, Name falls back to the persisted StandartKind,
			// which may itself be empty.
			Name				= MakeString(persist.Name,				mixer.Name, 			persist.StandartKind);
			// Must follow the Name assignment, since an empty display name falls back to the Name
			// just computed.
			DisplayName			= MakeString(persist.DisplayName,		mixer.DisplayName, 		Name);
			// bool.Parse throws FormatException on text other than true or false, ignoring case,
			// and the exception propagates out of the constructor.
			IsReadOnly			= MakeBool(	 persist.IsReadOnly,		mixer.IsReadOnly, 		false);
			IsRuntime			= MakeBool(	 persist.IsRuntime,			mixer.IsRuntime, 		false);
			// IsVisible defaults to true, unlike the other two flags, when neither source sets it.
			IsVisible			= MakeBool(	 persist.IsVisible,			mixer.IsVisible,		true);
			// The null default means OpcId stays null unless one of the two descriptions supplies
			// digits.
			OpcId				= MakeInt(	 persist.OpcId,				mixer.OpcId, 			null);

			// A non-empty TypeRef outranks any Type object; none of the standard entries above
			// assigns TypeRef.
			string typeRef		= MakeString(persist.TypeRef, mixer.TypeRef, string.Empty);
			if (typeRef != string.Empty)
			{
				// Without a types storage the reference cannot be resolved: the error is only
				// traced and this constructor assigns no Type.
				if (TypesStorage != null)
				{
					Type = TypesStorage.GetTypeDescription(typeRef);
				}
				else
				{
					TraceHlp.WriteException(new FException("TypesStorage == null, не возможно найти тип для '{0}'", typeRef));
				}
			}
			else if (persist.Type != null)
			{
				Type = persist.Type;
			}
			else if (mixer.Type != null)
			{
				Type = mixer.Type;
			}
			else
			{
				Type = TypeDescription.Default;
			}
		}

		/// <summary>
		/// Persisted text wins over standard text, and the default is used only when both are
		/// empty. Example: MakeBool(null, false text, true) returns false; text such as yes throws
		/// FormatException.
		/// </summary>
		private static bool MakeBool(string persistValue, string standardValue, bool defaultValue)
		{
			bool res = defaultValue;
			if (!StringHlp.IsEmpty(persistValue))
			{
				res = bool.Parse(persistValue);
			}
			else if (!StringHlp.IsEmpty(standardValue))
			{
				res = bool.Parse(standardValue);
			}
			return res;
		}

		/// <summary>
		/// Same precedence as MakeBool, but values are returned unparsed, so a null default can
		/// leave the field null.
		/// </summary>
		private static string MakeString(string persistValue, string standardValue, string defaultValue)
		{
			string res = defaultValue;
			if (!StringHlp.IsEmpty(persistValue))
			{
				res = persistValue;
			}
			else if (!StringHlp.IsEmpty(standardValue))
			{
				res = standardValue;
			}
			return res;
		}

		/// <summary>
		/// Parses the default first and then overwrites it, so any non-empty persisted or standard
		/// text wins. Example: MakeInt(null, 101 as text, null) returns 101; text that is not an
		/// integer throws FormatException and values outside the Int32 range throw
		/// OverflowException.
		/// </summary>
		private static int? MakeInt(string persistValue, string standardValue, string defaultValue)
		{
			// Значение по умолчанию
			int? res = null;
			if (!StringHlp.IsEmpty( defaultValue))
			{
				res = int.Parse(defaultValue);
			}
			
			// Значение для данного элемента
			if (!StringHlp.IsEmpty(persistValue))
			{
				res = int.Parse(persistValue);
			}
			// Стандартное значение
			else if (!StringHlp.IsEmpty(standardValue))
			{
				res = int.Parse(standardValue);
			}
			return res;
		}
	}
}
