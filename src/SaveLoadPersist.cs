using System;
using System.IO;
using System.Xml;

using ALVAVIOSystem.Library;

using PrilaNo.Diagnostics;

namespace MasterOpc.Configurator
{
	public class SaveLoadPersist
	{
		/// <summary>
		/// Text placed as an XML comment in exported configurations to describe the elements and
		/// built-in properties.
		/// </summary>
		private static string ExportCommentary = 
@"
Конфигурация MasterOPC

Элементы:
Root - корневой элемент дерева
Element - вложенный элемент дерева
Property - свойство элемента

Аттрибуты элемента Property:
name - идентификатор свойства
value - значение свойства

Встроенные свойства:
MasterOpc.NameInTree - название элемента, отображаемое в дереве
MasterOpc.Id - уникальный идентификатор элемента
MasterOpc.Category - категория, которой принадлежит элемент
MasterOpc.Kind - тип элемента
MasterOpc.Description - описание элемента
";

		public static void Save(IPersistElement root, string fileName)
		{
			XmlSerialization.Save(new PersistElement(root), fileName);
		}

		public static PersistElement Load(string fileName)
		{
			return (PersistElement)XmlSerialization.Load(typeof(PersistElement), fileName);
		}

		/// <summary>
		/// Загрузка описания драйвера из строки.
		/// </summary>
		/// <param name="description">Конфигурация</param>
		/// <returns>RootDescription</returns>
		public static RootDescription LoadConfigFromString(string description)
		{
			StringReader reader;
				
			// Попытка №1: Загрузка из XML схемы с namespace.
			try
			{
				reader = new StringReader(description);
				return (RootDescription)XmlSerialization.Load(typeof(NamespacedRootDescription), reader);
			}
			catch (Exception eNamespace)
			{
				// A failure whose inner message contains "Config xmlns=''" is expected for files
				// without a namespace and is not logged. Any other failure is traced, and both
				// cases go on to attempt 2.
				if (eNamespace.InnerException == null || 
					eNamespace.InnerException.Message == null ||
					eNamespace.InnerException.Message.IndexOf("Config xmlns=''") < 0)
				{
					// Не подозревалось, что закончится этим фиаско.
					TraceHlp.WriteException(eNamespace);
				}
			}

			// Попытка №2: загрузка из XML схемы без namespace.
			StringReader reader2 = new StringReader(description);
			// Unlike attempt 1, exceptions here reach the caller.
			return (RootDescription)XmlSerialization.Load(TypeOfDescription, reader2); //исключение вылетает в случае проблем при загрузке
		}

		private static Type TypeOfDescription 
		{
			get 
			{
				return typeof(RootDescription);
			}
		}

		public static void AddCommentary(string sourceFilePath, string targetFilePath)
		{
			// эта процедура существует из-за того, что комментарии никак не хотели записываться в файл при применении
			// методов XmlTextWriter-а напрямую вот из этой процедуры

			XmlDocument doc = new XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load(sourceFilePath);
			XmlComment comment = doc.CreateComment(ExportCommentary);
			// The comment is placed after the first node. When the file begins with an XML
			// declaration, this puts the comment between the declaration and the root element.
			doc.InsertAfter(comment, doc.FirstChild);
			doc.Save(targetFilePath);
		}
	}
}
