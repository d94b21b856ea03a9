/*
 * Gathers static helpers for scheme element trees: name comparers for sorting, flattening a
 * description hierarchy, depth and full-name computation, insertion checks, and resolving a full
 * name to an element. An insertion is allowed only when the parent's description lists the child
 * description under its category and the parent's category description lists that category as a
 * child. Name lookup matches children by name, and when no child matches it falls back to a
 * display property of the current element wrapped in a new RuntimePropertySchemeElement.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;

using ALVAVIOSystem.Library;

using AlvaVio.OPC;

using TorteBex.Library;

namespace MasterOpc.Configurator
{
	public class SchemeElementHlp
	{
		private class SchemeElementComparerByName : IComparer
		{
			private bool isDirectly;

			public SchemeElementComparerByName():this(true)
			{
			}
			public SchemeElementComparerByName(bool isDirectly)
			{
				this.isDirectly = isDirectly;
			}

			/// <summary>
			/// 1 keeps String.Compare's order and -1 inverts it for reverse sorting.
			/// </summary>
			private int DirectionSign
			{
				get 
				{
					if (!isDirectly)
					{
						return -1;
					}
					else
					{
						return 1;
					}
				}
			}

			#region IComparer Members

			public int Compare(object x, object y)
			{
				ISchemeElement seX = x as ISchemeElement;
				ISchemeElement seY = y as ISchemeElement;

				if (seX == null || seY == null)
				{
					throw new ArgumentException("Можно сравнивать только два ISchemeElement-а");
				}
				 // Compares names with String.Compare's default culture-sensitive rules; for "B"
				 // and "A", ascending gives 1 and reverse gives -1.
				 return DirectionSign * String.Compare(seX.TreeElement.NameInTree, seY.TreeElement.NameInTree);
			}

			#endregion
		}

		public static IComparer CreateSchemeElementComparerByName()
		{
			return new SchemeElementHlp.SchemeElementComparerByName();
		}

		public static IComparer CreateSchemeElementComparerByReverseName()
		{
			return new SchemeElementHlp.SchemeElementComparerByName(false);
		}


		/// <summary>
		/// Returns the root description first, then its descendants in depth-first pre-order; e.g.
		/// root R with children A (which has A1) and B gives R, A, A1, B.
		/// </summary>
		public static ICollection GetAllChildDescriptions(IElementDescription rootDescription)
		{
			ArrayList childDescriptions = new ArrayList();
			childDescriptions.Add(rootDescription);
			AddChildDescriptions(rootDescription, childDescriptions);
			return childDescriptions;
		}

		private static void AddChildDescriptions(IElementDescription elementDescription, ArrayList childDescriptions)
		{
			foreach (IElementDescription childDescription in elementDescription.ChildDescriptions)
			{
				childDescriptions.Add(childDescription);
				AddChildDescriptions(childDescription, childDescriptions);
			}
		}

		/// <summary>
		/// Counts the steps up to the tree root, not counting the root itself: the root gives 0 and
		/// its direct child gives 1. The walk also stops at a null parent.
		/// </summary>
		public static int GetLevel(ISchemeElement element)
		{
			ISchemeElement root = element.TreeServices.Root;
			int level = 0;
			for (ISchemeElement currentElement = element; currentElement != root && currentElement != null; currentElement = currentElement.TreeElement.Parent)
			{
				level++;
			}
			return level;
		}

		public static bool IsInsertable(CategoryDescription categoryDesc, string childCtegoryName)
		{
			foreach (string category in categoryDesc.ChildCategories)
			{
				if (category == childCtegoryName)
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsInsertable(ISchemeElement element, IElementDescription childDescription)
		{
			if (element == null)
			{
				return false;
			}
			// Searches only the descriptions under the child's own category, matching by
			// reference, and then checks the category rules.
			IElementDescription[] descs = element.Data.Description.GetChildDescriptions(childDescription.Category);
			foreach (IElementDescription desc in descs)
			{
				if (childDescription == desc)
				{
					return IsInsertable(GetCategoryDescription(element), desc.Category);
				}
			}
			return false;
		}

		/// <summary>
		/// True when at least one child description of the category passes the description-based
		/// check.
		/// </summary>
		public static bool IsInsertable(ISchemeElement element, string category)
		{
			if (element == null)
			{
				return false;
			}
			IElementDescription[] descs = element.Data.Description.GetChildDescriptions(category);
			foreach (IElementDescription desc in descs)
			{
				if (IsInsertable(element, desc))
				{
					return true;
				}
			}
			return false;
		}

		public static CategoryDescription GetCategoryDescription(ISchemeElement element)
		{
			return element.Data.Description.DescriptionsStorage.CategoryContext.GetCategoryDescription(element.Data.Category);
		}

		/// <summary>
		/// Метод для поиска элемента по имени, в котором также происходит
		/// создание и возврат ISchemeElement для свойства Property.
		/// </summary>
		/// <param name="root">
		/// Элемент, в котором происходит поиск.
		/// </param>
		/// <param name="fullName">
		/// Имя элемента.
		/// </param>
		/// <returns>
		/// Найденый элемент.
		/// </returns>
		/// <exception cref="InvalidItemIdException">
		/// Бросается, если элемент искать не удалось.
		/// </exception>
		public static ISchemeElement GetChildByFullName(ISchemeElement root, string fullName)
		{
			// A null or empty full name resolves to the root itself.
			if (fullName == null)
				return root;
			if (fullName == "")
				return root;

			string[] parts = StringSeparation.Split(fullName);
			ISchemeElement result = root;

			foreach(string name in parts)
			{
				// An empty part from the split restarts resolution at the root.
				if(name == "")
				{
					result = root;
				}
				else
				{
					ISchemeElement newResult = result.TreeElement.ChildElements.Services.FindByName(name);
					if (newResult == null)
					{
						// When no child has the name, a same-named display property becomes a new
						// wrapper element on each lookup; if neither matches, the whole full name
						// goes into InvalidItemIdException.
						newResult = FindAndMakeElementForProperty(result, name);
					}
					if (newResult == null)
					{
						throw new InvalidItemIdException(fullName);
					}
					result = newResult;
				}
			}
			return result;
		}

		public static string[] SplitFullName(string fullname)
		{
			return StringSeparation.Split(fullname);
		}

		private static ISchemeElement FindAndMakeElementForProperty(ISchemeElement element, string name)
		{
			foreach (AlvaVio.MasterOpc.Common.IProperty iprop in element.Data.DisplayProperties)
			{
				if(iprop.Name == name)
				{
					// Only Property instances can be wrapped; a same-named property of another
					// type is skipped and the search goes on.
					Property property = iprop as Property;
					if (property != null)
					{
						return new RuntimePropertySchemeElement(element, property);
					}
				}
			}
			return null;
		}
        
		/// <summary>
		/// Recurses to the top first so names are appended starting from the root's side; the root
		/// adds nothing itself.
		/// </summary>
		private static void BuildFullNameRecursivno(StringBuilder strBuilder, ISchemeElement element)
		{
			if (element.TreeElement.Parent == null)
			{
				return;
			}
			BuildFullNameRecursivno(strBuilder, element.TreeElement.Parent);
			StringSeparation.AddToEnd(strBuilder, element.TreeElement.NameInTree);
		}

		public static string CombineFullName(string head, string tail)
		{
			return StringSeparation.AddToEnd(head, tail);
		}

		public static string GetFullName(ISchemeElement element)
		{
			// A parentless element has the empty full name, which GetChildByFullName resolves back
			// to the root.
			if (element.TreeElement.Parent == null)
			{
				return "";
			}

			StringBuilder fullName = new StringBuilder(40);
			BuildFullNameRecursivno(fullName, element);
			return fullName.ToString();
		}
	}
}
