using System;

using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;

using ALVAVIOSystem.Library.GUI;
using MasterOpc.Engine;
using ALVAVIOSystem.Library;
using PrilaNo.Diagnostics;

namespace MasterOpc.Configurator.GUI
{
	public class SchemeEditorHlp
	{
		/// <summary>
		/// Запрашивает количество копий и выполняет дублирование в редакторе схемы
		/// </summary>
		/// <param name="editor">редактор схемы</param>
		public static void Duplicate(ISchemeEditor editor)
		{
			try
			{
				using (SimpleInput input = new SimpleInput())
				{
					input.Text = "Количество копий";
					input.Type = typeof(int);
					if (input.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// The dialog is set to int, so the value is cast directly; any failure is
						// logged and nothing is duplicated.
						int count = (int)input.Value;
						editor.ExecuteAction("Duplicate", new object[] {count});
					}
				}
			}
			catch (Exception ex)
			{
				TraceHlp.WriteException(ex);
			}
		}

		/// <summary>
		/// Предлагает выбрать элементы из описания выбранного элемента и вставляет их в схему
		/// </summary>
		/// <param name="editor">редактор схемы</param>
		public static void AddConfiguration(ISchemeEditor editor)
		{
			try
			{
				ISchemeElement element = editor.SelectedObject as ISchemeElement;
				if (element == null)
				{
					return;
				}
				ALVAVIOSystem.Library.GUI.ITreeElement descriptionTree = new DescriptionTreeElement(element.Data.Description);
				using (SelectItemsFromTreeDialog dialog = new SelectItemsFromTreeDialog(descriptionTree.ChildElements))
				{
					// A parent entry is checked whenever any of its children is checked.
					dialog.CheckParentIf = CheckParentIf.AnyChildChecked;
					if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					{
						return;
					}
					// The selected tree items are passed as the action's arguments.
					editor.ExecuteAction("InsertCardItems", (object[])dialog.SelectedElements);
				}
			}
			catch (Exception ex)
			{
				TraceHlp.WriteException(ex);
			}
		}

		#region EditGroupProperties
		/// <summary>
		/// Аргументы для <see cref="EditGroupPropertiesManager"/>
		/// </summary>
		public class EditGroupPropertiesArgs
		{
			private ISchemeEditor _editor;

			public ISchemeEditor Editor
			{
				get
				{
					return _editor;
				}
				set
				{
					_editor = value;
				}
			}

			private ICollection _elements;

			public ICollection Elements
			{
				get
				{
					return _elements;
				}
				set
				{
					_elements = value;
				}
			}
		}

		/// <summary>
		/// Параметры увеличивающейся последовательности автоматического заполнения свойств элементов
		/// </summary>
		[TypeConverter(typeof(LocalizedExtendedConverter))]
		public class IncrementPropertiesArgs
		{
			/// <summary>
			/// Имя свойства
			/// </summary>
			[ValuesCollection("PropertyNames")]
			[ALVAVIOSystem.Library.DisplayName("Имя свойства")]
			[Editor(typeof(SelectFromArrayEditor), typeof(UITypeEditor))]
			public string PropertyName
			{
				get
				{
					return _propertyName;
				}
				set
				{
					_propertyName = value;
				}
			}

			private string _propertyName = string.Empty;

			/// <summary>
			/// Стартовое значение
			/// </summary>
			[ALVAVIOSystem.Library.DisplayName("Первое значение")]
			[Description("Значение свойства для первого элемента")]
			public int StartValue
			{
				get
					{
						return _startValue;
					}
				set
				{
					_startValue = value;
				}
			}

			private int _startValue;

			/// <summary>
			/// Приращение
			/// </summary>
			[ALVAVIOSystem.Library.DisplayName("Приращение")]
			[Description("На сколько увеличивать значение свойства для каждого следующего элемента")]
			public int Addition
			{
				get
				{
					return _addition;
				}
				set
				{
					_addition = value;
				}
			}

			private int _addition = 1;

			/// <summary>
			/// Имена свойств
			/// используется для заполнения выпадающего списка <see cref="PropertyName"/>
			/// </summary>
			[Browsable(false)]
			public ICollection PropertyNames
			{
				get
				{
					return _propertyNames;
				}
				set
				{
					_propertyNames = value;
				}
			}

			/// <summary>
			/// Backing field of PropertyNames.
			/// </summary>
			public ICollection _propertyNames;

			/// <summary>
			/// PropertyNames is left out of equality, so changing only the name list does not count
			/// as a change of the settings.
			/// </summary>
			public override bool Equals(object obj)
			{
				IncrementPropertiesArgs that = obj as IncrementPropertiesArgs;
				return that != null &&
					this.PropertyName == that.PropertyName &&
					this.StartValue == that.StartValue &&
					this.Addition == that.Addition;
			}

			/// <returns>копия параметров</returns>
			public IncrementPropertiesArgs Clone()
			{
				// The name collection is shared with the copy, not copied.
				return new IncrementPropertiesArgs()
				{
					PropertyNames = this.PropertyNames,
					PropertyName = this.PropertyName,
					StartValue = this.StartValue,
					Addition = this.Addition
				};
			}
		}

		/// <summary>
		/// Задаёт выбранным элементам значения свойства по увеличивающейся последовательности.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Идёт по списку элементов, сам обрабатывает исключения и сообщает о результате каждого элемента
		/// через <see cref="IDesignCore"/>.
		/// </para>
		/// </remarks>
		/// <param name="selectedSchemeElements">выбранные элементы схемы для обработки</param>
		/// <param name="arg">условия увеличивающейся последовательности автоматического
		/// заполнения свойств элементов</param>
		/// <param name="core">ядро, в которое выводятся сообщения</param>
		public static void IncrementProperties(ICollection selectedSchemeElements,
			IncrementPropertiesArgs arg, IDesignCore core)
		{
			try
			{
				// The counter moves on only after a successful set. Example: start 10, step 5,
				// three elements with the second failing get 10, nothing, 15.
				int value = arg.StartValue;
				foreach (ISchemeElement schemeElement in selectedSchemeElements)
				{
					string nameInTree = schemeElement.TreeElement.NameInTree;
					string propertyName = arg.PropertyName;
					Property property = null;
					foreach (AlvaVio.MasterOpc.Common.IProperty iProp in schemeElement.Data.Properties)
					{
						Property opProp = (Property) iProp;
						// Properties are matched by DisplayName, not Name, and the first match
						// wins.
						if (opProp.PropertyDescription.DisplayName == propertyName)
						{
							property = opProp;
							break;
						}
					}
					if (property != null)
					{
						try
						{
							// The int is converted to the property's value type, so an
							// out-of-range or unsupported type throws and is reported for that
							// element alone.
							property.Value = System.Convert.ChangeType(value, property.PropertyDescription.Type.ValueType);
							core.AddMessage(
								string.Format("Елемент '{0}' свойство '{1}' установлено значение '{2}'",
											  nameInTree, propertyName, value.ToString()));
							value += arg.Addition; //продолжается увеличение для последовательности
						}
						catch (Exception ex)
						{
							core.AddMessage(String.Format("Елемент '{0}' свойство '{1}' не удалось установить значение '{2}' ошибка: {3}",
							                              nameInTree, propertyName, value.ToString(), ex.Message));
						}
					}
					else
					{
						core.AddMessage(string.Format("Елемент '{0}' свойство '{1}' не найдено", nameInTree, propertyName));
					}
				}
			}
			catch (Exception ex)
			{
				TraceHlp.WriteException(ex);
			}
		}

		/// <summary>
		/// Получает коллекцию имён свойств <see cref="IncrementPropertiesArgs.PropertyNames"/>
		/// </summary>
		/// <param name="schemeElements">элементы</param>
		/// <returns>коллекцию имён свойств значимых типов</returns>
		public static ICollection FindAllPropertyNames(ICollection schemeElements)
		{
			ArrayList list = new ArrayList();
			foreach (ISchemeElement element in schemeElements)
			{
				foreach (AlvaVio.MasterOpc.Common.IProperty property in element.Data.Properties)
				{
					// Every property must be a Property, or the cast throws.
					Property prop = (Property) property;
					string dispName = prop.PropertyDescription.DisplayName;
					if (!list.Contains(dispName))
					{
						System.Type type = prop.PropertyDescription.Type.ValueType;
						// Only value types are offered, because IncrementProperties writes numbers
						// converted from int.
						if (typeof(ValueType).IsAssignableFrom(type))
						{
							list.Add(dispName);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Реализация групповой настройки свойств
		/// </summary>
		/// <remarks>
		/// <para>
		/// Хранит условия <see cref="IncrementPropertiesArgs"/> и строит по ним таблицу новых значений.
		/// </para>
		/// </remarks>
		public class EditGroupPropertiesManager
		{
			public EditGroupPropertiesManager(EditGroupPropertiesArgs editArgs)
			{
				this.editArgs = editArgs;
			}

			private EditGroupPropertiesArgs editArgs;

			private IncrementPropertiesArgs oldEditInfo = null;

			public IncrementPropertiesArgs EditInfo
			{
				get
				{
					if (_info == null)
					{
						_info = new IncrementPropertiesArgs();
						_info.PropertyNames = FindAllPropertyNames(editArgs.Elements);
					}
					return _info;
				}
			}

			IncrementPropertiesArgs _info = null;

			/// <summary>
			/// Строки таблицы значений свойства для каждого элемента
			/// </summary>
			/// <remarks>
			/// <para>
			/// Содержит по одной <see cref="PropertiesTableLine"/> на каждый <see cref="ISchemeElement"/>.
			/// При изменении условий таблица пересчитывается.
			/// </para>
			/// </remarks>
			public ICollection Table
			{
				get
				{
					if (table == null)
					{
						table = new ArrayList();
						foreach (ISchemeElement element in editArgs.Elements)
						{
							table.Add(new PropertiesTableLine(element, EditInfo));
						}
					}
					// The table is refilled whenever the settings differ from the last copy,
					// including on the first read.
					if (IsInfoChanged)
					{
						UpdateTable();
					}
					return table;
				}
			}

			ArrayList table;

			/// <summary>
			/// Обновляет таблицу
			/// </summary>
			/// <remarks>
			/// <para>
			/// Поочерёдно присваивает каждой строке (<see cref="PropertiesTableLine"/>),
			/// у которой можно задать значение, новый последовательный номер согласно
			/// условиям увеличения последовательности (<see cref="IncrementPropertiesArgs"/>)
			/// </para>
			/// </remarks>
			public void UpdateTable()
			{
				int value = EditInfo.StartValue;
				foreach (PropertiesTableLine line in table)
				{
					// Lines that cannot take the value are blanked and do not use a number.
					// Example: start 1, step 2 over int, string, double gives "1", "", "3".
					if (line.IsNewValueAssignable(value))
					{
						line.NewValue = value.ToString();
						value += EditInfo.Addition;
					}
					else
					{
						line.NewValue = "";
					}
				}
			}

			/// <summary>
			/// Проверяет, изменилось ли состояние <see cref="EditInfo"/>
			/// </summary>
			/// <remarks>
			/// <para>
			/// При изменении запоминает копию <see cref="EditInfo"/> в <see cref="oldEditInfo"/>
			/// </para>
			/// </remarks>
			private bool IsInfoChanged
			{
				get
				{
					// Comparing also stores a copy, so a second read with the same settings
					// returns false.
					if (EditInfo.Equals(oldEditInfo)) return false;
					oldEditInfo = EditInfo.Clone();
					return true;
				}
			}
			
			/// <summary>
			/// Передаёт групповое задание свойств редактору схемы
			/// </summary>
			/// <remarks>
			/// <para>
			/// Выполняет в редакторе действие IncrementProperties с текущими условиями <see cref="EditInfo"/>
			/// </para>
			/// </remarks>
			public void Apply()
			{
				editArgs.Editor.ExecuteAction(
					"IncrementProperties", new object[] {EditInfo});
			}
		}

		/// <summary>
		/// Используется для формирования строки в таблице - при отображении свойств
		/// группы элементов.
		/// </summary>
		public class PropertiesTableLine
		{
			private ISchemeElement element;
			private IncrementPropertiesArgs editInfo;

			public PropertiesTableLine(ISchemeElement element, IncrementPropertiesArgs editInfo)
			{
				this.element = element;
				this.editInfo = editInfo;
			}

			/// <summary>
			/// Получает отображаемое имя элемента
			/// </summary>
			public string ElementName
			{
				get
				{
					if (_elementName == null)
					{
						_elementName = element.TreeElement.NameInTree;
					}
					return _elementName;
				}
			}

			private string _elementName = null;

			/// <summary>
			/// Получает отображаемое текущее значение свойства
			/// </summary>
			/// <returns>
			/// при отсутствии <see cref="ElementProperty"/>: string.Empty,
			/// иначе текущее значение, преобразованное в string
			/// </returns>
			public string OldValue
			{
				get
				{
					if (ElementProperty != null)
					{
						// Value never returns null for a value type, but a reference-typed
						// property with a null value throws here.
						return ElementProperty.Value.ToString();
					}
					return string.Empty;
				}
			}

			/// <summary>
			/// Возвращает или присваивает новое значение свойства (информация только
			/// для текущего экземпляра, не передаётся вовне)
			/// </summary>
			public string NewValue
			{
				get
				{
					return _newValue;
				}
				set
				{
					_newValue = value;
				}
			}

			private string _newValue;

			/// <summary>
			/// Выясняет возможность задания нового значения
			/// </summary>
			/// <remarks>
			/// <para>
			/// Задать можно, если свойство найдено и имеет тип int или double.
			/// </para>
			/// </remarks>
			/// <param name="newValue">задаваемое новое значение</param>
			public bool IsNewValueAssignable(int newValue)
			{
				if (ElementProperty != null)
				{
					System.Type returnType = ElementProperty.PropertyDescription.Type.ValueType;
					// Primitive types and Decimal count, as IncrementProperties converts the
					// number to them.
					if (returnType.IsPrimitive ||
						returnType == typeof(System.Decimal))
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Определяет свойство текущей строки
			/// </summary>
			/// <returns>то, чему соответствует имя в IncrementPropertiesArgs - либо null</returns>
			private Property ElementProperty
			{
				get
				{
					foreach (AlvaVio.MasterOpc.Common.IProperty iProp in element.Data.Properties)
					{
						Property prop = (Property) iProp;
						if (prop.PropertyDescription.DisplayName == editInfo.PropertyName)
						{
							return prop;
						}
					}
					return null;
				}
			}
		}
		#endregion
	}
}
