/*
 * Converts scheme elements into persist elements and reads an element's category and kind back
 * from its persisted properties. PersistFromScheme recurses depth-first, so the persisted tree
 * mirrors the element tree. Both readers throw when their property is missing.
 */
using System;
using System.Collections;
using AlvaVio.MasterOpc;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class PersistHlp
	{
		public static IPersistElement PersistFromScheme(ISchemeElement sElement)
		{
			PersistElement persElement = new PersistElement();
			persElement.PersistProperties = PropertiesHlp.MakePersistProperties(sElement.Data.AllProperties);

			ArrayList childPersElements = new ArrayList();
			foreach(ISchemeElement childElement in sElement.TreeElement.ChildElements)
			{
				childPersElements.Add(PersistFromScheme(childElement));
			}
			persElement.ChildElements = (IPersistElement[])childPersElements.ToArray(typeof(IPersistElement));
			return persElement;
		}

		public static string GetCategoryOfElement(IPersistElement persistElement)
		{
			string category = PropertiesHlp.FindCategory(persistElement.PersistProperties);
			if(StringHlp.IsEmpty(category))
			{
				throw new Exception("В свойствах отсутствует категория элемента");
			}
			return category;
		}

		public static string GetKindOfElement(IPersistElement persistElement)
		{
			foreach(PersistProperty persistProp in persistElement.PersistProperties)
			{
				// Returns the value of the first property named "MasterOpc.Kind", even if that
				// value is empty.
				if(persistProp.Name == "MasterOpc.Kind")
				{
					return persistProp.Value;
				}
			}
			throw new Exception("В свойствах отсутствует тип элемента");
		}
	}
}
