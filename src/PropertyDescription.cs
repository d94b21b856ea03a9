using System;

using System.ComponentModel;
using TorteBex.Library;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator {
	///<summary>
	/// Описание свойства элемента.
	///</summary>
	///<remarks>
	/// <para>
	/// В целом это описание аналогично <see cref="Property"/>,
	/// однако их нельзя объединить, потому что
	/// они несут различную смысловую нагрузку.
	/// </para>
	/// 
	/// <para>
	/// Этот класс содержит только то, что необходимо для описания свойства,
	/// в него не входит состояние значения.
	/// </para>
	///</remarks>
	public abstract class PropertyDescription
	{
		/// <summary>
		/// Отображаемое имя.
		/// </summary>
		/// <value>может отсутствовать.</value>
		public string DisplayName = string.Empty;

		/// <summary>
		/// Имя свойства.
		/// </summary>
		/// <value>не может отстутствовать.</value>
		public string Name;

		/// <summary>
		/// Отображаемая категория.
		/// </summary>
		/// <value>может отсутствовать.</value>
		public string DisplayCategory = string.Empty;

		/// <summary>
		/// Отображаемое описание.
		/// </summary>
		/// <value>может отсутствовать.</value>
		public string Description = string.Empty;

		/// <summary>
		/// Видимость свойства.
		/// </summary>
		public bool IsVisible = true;

		/// <summary>
		/// значение по умолчанию.
		/// </summary>
		/// <value>может отсутствовать.</value>
		/// <remarks>
		/// <para>
		/// Задаётся строкой в культурно-независимом представлении.
		/// </para>
		/// </remarks>
		public string DefaultValue;

		/// <summary>
		/// Свойство только для чтения.
		/// </summary>
		public bool IsReadOnly;

		/// <summary>
		/// Отображаемый тип.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Тип используется для ввода, отображения и проверок значения.
		/// </para>
		/// </remarks>
		public TypeDescription Type = TypeDescription.Default;

		/// <summary>
		/// Отображаемый как стандартный тип.
		/// </summary>
		/// <value>Может отсутствовать, если задан - одно из значений <see cref="StandardKinds"/></value>
		public string StandartKind;

		/// <summary>
		/// Элемент времени выполнения.
		/// </summary>
		/// <value>Может отсутствовать.</value>
		public bool IsRuntime = false;

		/// <summary>
		/// Идентификатор OPC.
		/// </summary>
		/// <value>Может отсутствовать.</value>
		public System.Nullable<int> OpcId = null;

		/// <summary>
		/// Не типизированый редактор для значения.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Здесь возвращается необработанный результат, пользователю заниматься типизацией не следует.
		/// </para>
		/// </remarks>
		public virtual object GetEditor()
		{
			// Both GetEditor and GetConverter come from the typed description chosen by Type on
			// each call.
			return TypedTypeDescription.GetEditor();
		}

		/// <summary>
		/// Не типизированый конвертер для значения.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Здесь возвращается необработанный результат, пользователю заниматься типизацией не следует.
		/// </para>
		/// </remarks>
		public virtual TypeConverter GetConverter()
		{
			return TypedTypeDescription.GetConverter();
		}

		/// <summary>
		/// Типизированный тип для этого свойства
		/// </summary>
		/// <returns>Определяется для указанного в описании <see cref="Type"/></returns>
		public TypedTypeDescription TypedTypeDescription
		{
			get
			{
				// Looked up on every read, so a change to Type takes effect on the next call.
				return TypedFactory.GetTypedTypeDescription(this.Type);
			}
		}

		/// <summary>
		/// Стандартные видимые типы для свойства <see cref="StandartKind"/>
		/// </summary>
		public class StandardKinds
		{
			/// <summary>
			/// картинка элемента в дереве
			/// </summary>
			public static string TreeImage = "TreeImage";

			/// <summary>
			/// картинка запускаемого элемента в дереве
			/// </summary>
			public static string StartableTreeImage = "StartableTreeImage";

			/// <summary>
			/// подпись замыкающего контакта
			/// </summary>
			public static string ContactCloseLabel = "ContactCloseLabel";

			/// <summary>
			/// подпись размыкающего контакта
			/// </summary>
			public static string ContactOpenLabel = "ContactOpenLabel";
		}
	}

	/// <summary>
	/// Свойство, взятое из внешнего интерфейса.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Свойство взято из одного источника, обращаться для получения более конкретной информации следует к нему.
	/// </para>
	/// </remarks>
	public class AdditionalPropertyDescription : PropertyDescription
	{

		/// <summary>
		/// Keeps the source descriptor so GetEditor can return its UITypeEditor instead of the one
		/// chosen by Type.
		/// </summary>
		private System.ComponentModel.PropertyDescriptor pd;
		/// <summary>
		/// Для получения описания.
		/// </summary>
		public AdditionalPropertyDescription(System.ComponentModel.PropertyDescriptor pd)
		{
			this.DisplayName = ALVAVIOSystem.Library.DisplayNameAttribute.GetName(pd);
			this.Description = pd.Description;
			// The "MasterOpc." prefix keeps these names apart from names of ordinary element
			// properties.
			this.Name = "MasterOpc." + pd.Name;
			this.pd = pd;
		}

		public override object GetEditor()
		{
			return pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
		}
	}
}
