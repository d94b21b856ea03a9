/*
 * Tree navigation for one scheme element. The root is found by climbing Parent links, and
 * recursive depth-first searches walk down the children to find elements by category or by Id.
 */
using System.Collections;
using TorteBex.Library;
using MasterOpc.Engine;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class SchemeTreeServices : ISchemeTreeServices
	{
		ISchemeElement element;

		public SchemeTreeServices(ISchemeElement element)
		{
			this.element = element;
		}

		#region ITreeElement Members
		public bool IsRoot
		{ 
			get
			{
				return element.TreeElement.Parent == null;
			}
		}

		public ISchemeElement Root
		{ 
			get
			{
				if (IsRoot)
				{
					return element;
				}
				else
				{
					// Each call climbs one level through the parent's own services, so the cost
					// grows with the element's depth.
					return element.TreeElement.Parent.TreeServices.Root;
				}
			}
		}


		#endregion



		public ISchemeElement[] GetAllElementsByCategory(string category)
		{
			ArrayList allElements = new ArrayList();
			// The search is pre-order: an element comes before its descendants, so results follow
			// tree order with parents first.
			if (element.Data.Category == category)
			{
				allElements.Add(element);
			}
			foreach(ISchemeElement child in element.TreeElement.ChildElements)
			{
				allElements.AddRange(child.TreeServices.GetAllElementsByCategory(category));
			}
			return (ISchemeElement[])allElements.ToArray(typeof(ISchemeElement));
		}

		public ISchemeElement FindChildById(string id)
		{
			// Здесь мы проверяем совпадает ли параметры элемента с тем что ищем
			if (id == element.Data.Id)
			{
				return element;
			}

			// Здесь мы просто обходим все подэлементы
			foreach(ISchemeElement child in element.TreeElement.ChildElements)
			{
				// The first match in depth-first order is returned, so later elements with the
				// same Id are never found.
				ISchemeElement val = child.TreeServices.FindChildById(id);
				if (val != null)
				{
					return val;
				}
			}
			return null;
		}
	}
}
