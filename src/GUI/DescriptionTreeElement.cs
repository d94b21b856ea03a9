using System;
using System.Collections;
using ALVAVIOSystem.Library.GUI;
using TorteBex.Library;

namespace MasterOpc.Configurator.GUI
{
	/// <summary>
	/// Элемент дерева с описанием элемента SMDKdriver. Каждый такой элемент хранит описание и обеспечивает
	///  запрос подчиненных ему элементов для многоуровневого дерева
	/// </summary>
	public class DescriptionTreeElement : ITreeElement
	{
		IElementDescription desc;
        /// <summary>
        /// Конструктор элемента с определенным описанием
        /// </summary>
        /// <param name="desc">Описание элемента дерева</param>
		public DescriptionTreeElement(IElementDescription  desc)
		{
			this.desc = desc;
		}
        /// <summary>
        /// Описание элемента MasterOPC
        /// </summary>
		public IElementDescription ElementDescription
		{
			get 
			{
				return desc;
			}
            
		}
        /// <summary>
        /// Отображаемое имя элемента дерева
        /// </summary>
        public string DisplayName
		{
			get
			{
                return desc.DisplayName;
			}
		}

        #region ITreeElement Members
        /// <summary>
        /// Возвращает список элементов дерева, который, соотвествует списку подчиненных элементов данного элеента дерева
        /// </summary>
		public ITreeElement[] ChildElements
		{
			get
			{
				ArrayList descrTreeElementCollection = new ArrayList();
				foreach(IElementDescription childDesc in desc.InsertableOwnChildDescriptions)
				{
					// Child types whose kind starts with MasterOpcToolkitGroup are hidden from
					// this tree.
					if(!childDesc.Kind.StartsWith("MasterOpcToolkitGroup"))
						descrTreeElementCollection.Add(new DescriptionTreeElement(childDesc));
				}
				return (ITreeElement[])descrTreeElementCollection.ToArray(typeof(ITreeElement));
			}
		}

        #endregion
    }
    /// <summary>
    /// Элемент дерева с описанием элемента SMDKdriver. Каждый такой элемент хранит описание и может отдавать список 
    /// подчиненных ему элементов для многоуровневого дерева
    /// </summary>
    public class DescriptionTreeElement1 : ITreeElement
    {
        IElementDescription desc;
		/// <summary>
		/// Конструктор элемента с определенным описанием
		/// </summary>
		/// <param name="desc">Описание элемента дерева</param>
        public DescriptionTreeElement1(IElementDescription desc)
        {
            this.desc = desc;
        }
		/// <summary>
		/// Описание элемента MasterOPC
		/// </summary>
        public IElementDescription ElementDescription
        {
            get
            {
                return desc;
            }

        }
		/// <summary>
		/// Отображаемое имя элемента дерева
		/// </summary>
        public string DisplayName
        {
            get
            {
                return desc.DisplayName;
            }
        }
        ArrayList treeElements = new ArrayList();

		/// <summary>
		/// Добавить подчиненный элемент дерева
		/// </summary>
		/// <param name="te">Дочерний элемент дерева</param>
        public void Add(ITreeElement te)
        {
            treeElements.Add(te);
        }

        #region ITreeElement Members
		/// <summary>
		/// Возвращает список элементов дерева, который, соотвествует списку подчиненных элементов данного элеента дерева
		/// </summary>
		public ITreeElement[] ChildElements
        {
            get
            {
                return (ITreeElement[])treeElements.ToArray(typeof(ITreeElement));
            }
        }

        #endregion
    }
}
