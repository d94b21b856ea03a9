/*
 * A lightweight view of a library header read from XML. Each first-level element header is reduced
 * to its category. IsSomeHeadersInsertable uses those categories to ask whether any of the
 * library's top elements may be inserted under a given parent.
 */
using System.Collections;
using TorteBex.Library;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class ElementHeader
	{
		public string Category;

		public ElementHeader(PersistElementHeader persistHeader)
		{
			Category = PropertiesHlp.FindCategory(persistHeader.PersistProperties);
		}
	}

	public class LibraryHeader
	{
		public string Name;
		public string DisplayName;
		
		ArrayList elementHeaders = new ArrayList();
		public LibraryHeader(PersistLibraryHeader persistLibrary)
		{
			Name = persistLibrary.Name;
			DisplayName = persistLibrary.DisplayName;
			// A library with no Element entries gives an empty header collection instead of
			// failing.
			if (persistLibrary.FirstLevelElements != null)
			{
				foreach(PersistElementHeader e in persistLibrary.FirstLevelElements)
				{			
					elementHeaders.Add(new ElementHeader(e));
				}
			}

		}
		public ICollection ElementHeaders
		{ 
			get
			{ 
				return elementHeaders;
			}
		}

		public bool IsSomeHeadersInsertable(ISchemeElement parentElement)
		{
			bool result = false;
			// A null parent returns false. Otherwise the loop stops at the first category that
			// SchemeElementHlp accepts under the parent.
			if (parentElement != null)
			{
				foreach(ElementHeader eh in ElementHeaders)
				{
					if (SchemeElementHlp.IsInsertable(parentElement, eh.Category))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
	}
}
