/*
 * Represents one node of an editable configuration tree. Each node pairs an element description
 * with its property values and child elements. The description sets the category, kind, allowed
 * children, property descriptions and methods, while the values and children are saved through
 * IPersistElement. A constructor given a persist record fills in the properties and then builds
 * each child whose category and kind resolve to a child description, so the tree is restored
 * recursively. Properties, methods and runtime properties are cached and rebuilt on the next read
 * after SetDirty, which assigning a description triggers. Tree names are made unique among
 * siblings through the parent, and name changes are reported to a change-tick keeper whose parent
 * lookup follows the tree's Parent link.
 */
using System;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;
using AlvaVio.MasterOpc.Common;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using MasterOpc.Configurator.GUI;
using ALVAVIOSystem.Library.GUI;
using TorteBex.Library;

namespace MasterOpc.Configurator
{ 
    /// <summary>
    /// Класс, объединяющий два описания элемента - одно хранит узел дерева элементов и его подузлы,
    /// другое - свойства элемента, которое будет сохраняться в XML и его подузлы, которые тоже будут сохраняться в XML
    /// </summary>
    [TypeConverter(typeof(SchemeElementConverter))]
    public class SchemeElement : ISchemeElement, ISchemeTreeElement, ISchemeElementServices, ISchemeElementData, ICloneable, IChangeTickable
    {
        #region Параметры

        /// <summary>
        /// The element's description. Elements built with the parameterless constructor have none
        /// and count as root until one is assigned.
        /// </summary>
        IElementDescription _description;
        /// <summary>
        /// Cached property set. AllProperties rebuilds it when it is null or the element is dirty,
        /// carrying values over by property name.
        /// </summary>
        private Property[] _properties;
        private ISchemeElementMethod[] _Methods;
        private IRuntimeProperty[] _RuntimeProperties;

        /// <summary>
        /// Stays null until Id is first read or set. A read assigns a fresh GUID string, so an
        /// element never reports an empty id.
        /// </summary>
        private string _id;
        /// <summary>
        /// False initially and after every NameInTree set, so the next read runs the sibling
        /// uniqueness check again.
        /// </summary>
        private bool _NameInTree_IsGood;
        private string _NameInTree;
        private SchemeElementCollection _childElements;
        private ISchemeElement _parent;
        private bool _IsStarted;
        #endregion
        
        #region Инициализация
        static int runningConstructors=0;

        /// <summary>
        /// Leaves the description null, so IsRoot is true and Category, Kind and DisplayName cannot
        /// be read until a description is assigned.
        /// </summary>
        public SchemeElement()
        {
        }

        public SchemeElement(IElementDescription description)
            : this(description, null)
        {
        }

        /// <summary>
        /// The description must be stored before ApplyPersist. Reading Properties builds the
        /// property set from it, and ApplyChilds looks up child descriptions through it.
        /// </summary>
        public SchemeElement(IElementDescription description, IPersistElement persist)
        {
            runningConstructors++;
            this._description = description;
            ApplyPersist(persist);
            runningConstructors--;
        }

        /// <summary>
        /// Lists the descriptions this element may switch to: those the parent's description allows
        /// in this element's category. An element without a parent gets an empty list.
        /// </summary>
        public ICollection AvailableDescriptions
        {
            get
            {
                if (Parent == null)
                    return new ArrayList();
                return Parent.Data.Description.GetChildDescriptions(Category);
            }
        }

        /// <summary>
        /// Описание элемента
        /// </summary>
        [Category("Общие")]
        [ValuesCollection("AvailableDescriptions")]
        [ALVAVIOSystem.Library.DisplayName("Тип")]
        public ElementDescription Description
        {
            get { return _description as ElementDescription; }
            // Children are first refreshed or dropped against the new description, then the caches
            // are marked dirty, so properties and methods are rebuilt on their next read.
            set
            {
                _description = value;
                UpdateChilds();
                SetDirty();
            }
        }

        /// <summary>
        /// Обновить состояние элемента после изменения описания 
        /// (надо обновить коллекции дочерних элементов и свойств)
        /// </summary>
        private void Update()
        {
            // Rebuilds the property set at once, keeping the values of properties whose names
            // survive, instead of waiting for the next AllProperties read.
            _properties = UpdateProperties(_properties, Description, AdditionalProperties);

            UpdateChilds();
        }

        /// <summary>
        /// Walks the children from last to first so that removing one does not shift the indices
        /// still to visit. Children still insertable under this element are updated recursively;
        /// the others are removed.
        /// </summary>
        private void UpdateChilds()
        {
            for (int i = ChildElements.Count - 1; i >= 0; i--)
            {
                SchemeElement element = (SchemeElement)ChildElements[i];
                if (SchemeElementHlp.IsInsertable(this, element.Description))
                {
                    element.Update();
                }
                else
                {
                    ChildElements.Remove(element);
                }
            }
        }

        /// <summary>
        /// With a null persist record the element keeps its default property values and gets no
        /// children.
        /// </summary>
        private void ApplyPersist(IPersistElement persist)
        {
            if (persist == null)
                return;
            // Reading Properties here triggers the first build of the property set from the
            // description, so persisted values have properties to land in.
            ApplyProperties(this.Properties, persist);
            ApplyChilds(this.ChildElements, persist.ChildElements);
        }

        private void ApplyProperties(IProperty[] properties, IPersistElement persist)
        {
            if (persist != null)
                PropertiesHlp.SetPersistValuesToProperties(properties, persist.PersistProperties, this);
        }

        /// <summary>
        /// A null array leaves the current children as they are. A non-null one, even an empty one,
        /// clears them first.
        /// </summary>
        private void ApplyChilds(IElementCollection childs, IPersistElement[] persistChilds)
        {
            if (persistChilds == null)
                return;
            childs.Clear();
            // A persisted child is restored only if it carries both a category and a kind property
            // and the description knows a child description for that pair; otherwise it is skipped
            // without error. Each restored child rebuilds its own children through the same
            // constructor.
            foreach (IPersistElement persist in persistChilds)
            {
                string category = PropertiesHlp.FindPropertyValue(persist.PersistProperties, "MasterOpc.Category");
                if (category != null)
                {
                    string kind = PropertiesHlp.FindPropertyValue(persist.PersistProperties, "MasterOpc.Kind");
                    if (kind != null)
                    {
                        IElementDescription childDescription = this.Description.FindChildDescription(category, kind);
                        if (childDescription != null)
                        {
                            SchemeElement child = new SchemeElement(childDescription, persist);
                            childs.Add(child);
                        }
                    }
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Специальные параметры, которые добавляются к тем, что есть в описании
        /// </summary>
        Property[] AdditionalProperties
        {
            // Built fresh on each read. Every element gets NameInTree and Id, and non-root
            // elements also get Category, Kind and Description, so a root gets two extra
            // properties and any other element five.
            get
            {
                ArrayList additionProps = new ArrayList();
                additionProps.Add(new AdditionalProperty(this, "NameInTree"));
                additionProps.Add(new AdditionalProperty(this, "Id"));
                if (!IsRoot)
                {
                    // если это не корневой элемт
                    additionProps.Add(new AdditionalProperty(this, "Category"));
                    additionProps.Add(new AdditionalProperty(this, "Kind"));
                    additionProps.Add(new AdditionalProperty(this, "Description"));
                }

                return (Property[])additionProps.ToArray(typeof(Property));
            }
        }





        /// <summary>
        /// Returns the property's boolean value, or false when the property is missing, has no
        /// value or holds another type.
        /// </summary>
        static bool PropertyToBool(Property property)
        {
            if (property != null && property.Value != null && property.Value.GetType() == typeof(bool))
                return (bool)property.Value;
            return false;
        }

        /// <summary>
        /// Flag names whose presence with a boolean value marks an element as using explicit group
        /// and item flags.
        /// </summary>
        static string[] _DaHdaPropertyNames = new string[] { "IsDaItem", "IsHdaItem",
            "IsDaGroup", "IsHdaGroup"};


        /// <summary>
        /// True only when none of the four flags holds a boolean value. One such flag makes it
        /// false, and the element is then classified by its flags instead of by whether it has
        /// children.
        /// </summary>
        public bool IsOldStyleGroupOrItem
        {
            get
            {
                foreach (string _propertyName in _DaHdaPropertyNames)
                {
                    Property property = PropertiesHlp.FindStandartProperty(_propertyName, this.Data.Properties);
                    if (property != null && property.Value != null && property.Value.GetType() == typeof(bool))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A root is never an item. An old-style element counts as an item when it has no children;
        /// otherwise the IsDaItem flag decides, and a missing or non-boolean flag gives false.
        /// </summary>
        public bool IsDaItem
        {
            get
            {
                if (IsRoot) return false;
                if (IsOldStyleGroupOrItem)
                {
                    return this.TreeElement.ChildElements.Count == 0;
                }
                
                return PropertyToBool(PropertiesHlp.FindStandartProperty("IsDaItem", this.Data.Properties));
            }
        }

        /// <summary>
        /// Same rule as IsDaItem, reading the IsHdaItem flag.
        /// </summary>
        public bool IsHdaItem
        {
            get
            {
                if (IsRoot) return false;
                if (IsOldStyleGroupOrItem)
                {
                    return this.TreeElement.ChildElements.Count == 0;
                }
                
                return PropertyToBool(PropertiesHlp.FindStandartProperty("IsHdaItem", this.Data.Properties));
            }
        }

        /// <summary>
        /// Unlike the item checks there is no root exception: any old-style element with at least
        /// one child, a root included, counts as a group.
        /// </summary>
        public bool IsDaGroup
        {
            get
            {
                if (IsOldStyleGroupOrItem)
                {
                    return this.TreeElement.ChildElements.Count > 0;
                }
                
                return PropertyToBool(PropertiesHlp.FindStandartProperty("IsDaGroup", this.Data.Properties));
            }
        }

        /// <summary>
        /// Same rule as IsDaGroup, reading the IsHdaGroup flag.
        /// </summary>
        public bool IsHdaGroup
        {
            get
            {
                if (IsOldStyleGroupOrItem)
                {
                    return this.TreeElement.ChildElements.Count > 0;
                }
                
                return PropertyToBool(PropertiesHlp.FindStandartProperty("IsHdaGroup", this.Data.Properties));
            }
        }

        

        /// <summary>
        /// Decided by the description alone: root when there is no description or it has no parent
        /// description. The tree's Parent link plays no part.
        /// </summary>
        bool IsRoot
        {
            get { return Description == null || Description.Parent == null; }
        }

       # region ISchemeElement Members

        #region ISchemeElementData Members
        /// <summary>
        /// Свойства
        /// </summary>
        public IProperty[] Properties
        {
            get { return this.AllProperties; }
        }

        #region Methods

        static readonly ISchemeElementMethod[] EmptyMethods = Array<ISchemeElementMethod>.Empty;

        public ISchemeElementMethod[] Methods
        {
            get
            {
                // Methods are built from the description and cached until SetDirty, which a change
                // of description calls.
                if (_Methods == null)
                {
                    // One wrapper is made per method description, keeping only its name and
                    // display name.
                    ElementMethodDescription[] methodDescriptions = this.Description.Methods;
                    ISchemeElementMethod[] methods = new ISchemeElementMethod[methodDescriptions.Length];
                    int i = 0;
                    foreach (ElementMethodDescription methodDescription in methodDescriptions)
                    {
                        methods[i++] = new SchemeElementMethod(methodDescription.Name, methodDescription.DisplayName);
                    }
                    _Methods = methods;
                }
                return _Methods;
            }
        }

        #endregion

        public IRuntimeProperty[] RuntimeProperties
        {
            get
            {
                // Runtime properties are cached on first read and reset by SetDirty, which also
                // rebuilds the properties they are taken from.
                if (_RuntimeProperties == null)
                    _RuntimeProperties = PropertiesHlp.SelectRuntimeProperties(this.AllProperties);
                return _RuntimeProperties;
            }
        }

        /// <summary>
        /// Linear search over all properties, the additional ones included. Returns the first
        /// property with that name, or null.
        /// </summary>
        public Property FindProperty(string name)
        {
            foreach (Property property in Properties)
            {
                if (property.Name == name)
                    return property;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Keeps only properties whose description is marked visible, building a new array on each
        /// read.
        /// </summary>
        public IProperty[] DisplayProperties
        {
            get
            {
                ArrayList props = new ArrayList();
                foreach (Property property in Properties)
                {
                    if (property.PropertyDescription.IsVisible)
                        props.Add(property);
                }
                return (Property[])props.ToArray(typeof(Property));
            }
        }

        IProperty[] ISchemeElementData.AllProperties
        {
            get { return this.AllProperties; }
        }
        public Property[] AllProperties
        {
            get
            {
                // A rebuild carries old values over by name and clears the dirty flag, so later
                // reads return the same array until the next SetDirty.
                if (isDirty || _properties==null)
                {
                    _properties = UpdateProperties(_properties, Description, AdditionalProperties);
                    isDirty = false;
                }
                return _properties;
            }
        }


        /// <summary>
        /// Создание временного набора свойств и уничтожение старого. Перенос значений, если эти свойства также есть в новом наборе
        /// </summary>
        /// <param name="oldProperties">Множество свойств старое</param>
        /// <param name="descriptor">Описание элемента для свойств</param>
        /// <param name="additionProps">Добавочные свойства</param>
        /// <returns>Новое множество свойств</returns>
        private Property[] UpdateProperties(Property[] oldProperties, IElementDescription descriptor, Property[] additionProps)
        {
            // Description properties come first, followed by the additional properties. Old values
            // are then copied into any new property with the same name, so a property that
            // disappears loses its value and a new one keeps its default.
            ArrayList newPropertiesAlist = new ArrayList();
            // создаем свойства из описаний
            if (descriptor != null)
            {
                foreach (PropertyDescription propertyDescription in descriptor.PropertyDescriptions)
                {
                    newPropertiesAlist.Add(new Property(propertyDescription));
                }
            }
            // добавляем дополнительные свойства
            newPropertiesAlist.AddRange(additionProps);
            // переносим старые свойства
            if (oldProperties != null)
            {
                foreach (Property oldProperty in oldProperties)
                {
                    Property oldNewProp = PropertiesHlp.FindProperty(newPropertiesAlist, oldProperty.PropertyDescription.Name);
                    if (oldNewProp != null)
                    {
                        oldNewProp.Value = oldProperty.Value;
                    }
                }
            }
            // переключаем свойства на этот элемент
            foreach (Property newProperty in newPropertiesAlist)
            {
                // Every property in the new set, the additional ones included, gets this element
                // as its owner.
                newProperty.Owner = this;
            }
            return (Property[])newPropertiesAlist.ToArray(typeof(Property));
        }

        #region Хранение изменений
        /// <summary>
        /// Starts true so that the first AllProperties read builds the set.
        /// </summary>
        bool isDirty = true;
        #endregion
        #endregion

        #region ISchemeTreeElement Members
        /// <summary>
        /// Marks the property set for rebuild, drops the cached methods and runtime properties, and
        /// stamps ChangeTick with the current high-resolution timer reading.
        /// </summary>
        public void SetDirty()
        {
            isDirty = true;
            _Methods = null;
            _RuntimeProperties = null;
            ChangeTick = Win32.HighPerformanceTimer.Now;
        }

        public IPersistElement PersistElement
        {
            get
            {
                // A new persist snapshot of the element's current state is built on each read;
                // Clone works from it.
                return PersistHlp.PersistFromScheme(this);
            }
        }

        /// <summary>
        /// Идентификатор элемента
        /// </summary>
        [Browsable(false)]
        public string Id
        {
            get
            {
                if (_id == null)
                    _id = Guid.NewGuid().ToString();
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Fills the cached name only while it is null, using the display name or, when that is
        /// empty, the category's display name. Unlike the NameInTree getter it never consults the
        /// parent, which is why sibling names are read through it during the uniqueness check.
        /// </summary>
        string GetSafeNameInTree()
        {
            if (this._NameInTree == null)
            {
                if (StringHlp.IsEmpty(this.DisplayName))
                {
                    _NameInTree = this.CategoryDisplayName;
                }
                else
                {
                    _NameInTree = this.DisplayName;
                }
            }
            return this._NameInTree;
        }

        /// <summary>
        /// Название узла в дереве
        /// </summary>
        [Category("Общие")]
        [ALVAVIOSystem.Library.DisplayName("Имя")]
        public string NameInTree
        {
            get
            {
                // The first read after construction or a set resolves the name and asks the parent
                // to make it unique among its siblings. Any change is reported through TickKeeper.
                // Later reads return the cached result until the next set.
                if (!_NameInTree_IsGood)
                {
                    GetSafeNameInTree();

                    // уточняем имя
                    SchemeElement parentElement = Parent as SchemeElement;
                    if (parentElement != null)
                    {
                        string oldNameInTree = _NameInTree;
                        _NameInTree = parentElement.CheckChildNameInTree(this, _NameInTree);
                        if (oldNameInTree != _NameInTree)
                        {
                            TickKeeper.UpdateNow("NameInTree.get.Изменилось название");
                        }
                    }
                    _NameInTree_IsGood = true;
                }
                return this._NameInTree;
            }
            set
            {
                // Setting only stores the raw name and clears the resolved flag. The uniqueness
                // check runs on the next read, so the name read back can differ from the one set.
                string oldNameInTree = _NameInTree;
                this._NameInTree = value;
                _NameInTree_IsGood = false;
                if (oldNameInTree != _NameInTree)
                {
                    TickKeeper.UpdateNow("NameInTree.set.Изменилось название");
                }
            }
        }

        /// <summary>
        /// Compares the candidate name with every sibling except the child itself, taking each
        /// sibling's name through NameInTreeExtractor.
        /// </summary>
        protected string CheckChildNameInTree(SchemeElement child, string nameToCheck)
        {
            ArrayList childs = new ArrayList(this.ChildElements);
            childs.Remove(child);
            return NewNameGenerator.MakeUniqueName(nameToCheck, childs, new ALVAVIOSystem.Library.Functors.TransformFunctor(this.NameInTreeExtractor));
        }

        object NameInTreeExtractor(object element)
        {
            return ((SchemeElement)element).GetSafeNameInTree();
        }

        public string CategoryDisplayName
        {
            get
            {
                // Looks up the category description for this element's category in the
                // description's category context, so a description must be set.
                return this.Description.CategoryContext.GetCategoryDescription(
                   this.Category).DisplayName;
            }
        }

        /// <summary>
        /// коллекция дочерних элементов
        /// </summary>
        public IElementCollection ChildElements
        {
            // Created on first access with this element passed to the collection.
            get { if (_childElements == null) _childElements = new SchemeElementCollection(this); return _childElements; }
        }

        /// <summary>
        /// Категория элемента
        /// </summary>
        [Category("Общие")]
        [Browsable(false)]
        [ALVAVIOSystem.Library.DisplayName("Категория")]
        public string Category
        {
            // Category, Kind and DisplayName are all read through the description, so each needs
            // one to be set.
            get { return this.Description.Category; }
        }

        /// <summary>
        /// Вид элемента
        /// </summary>
        [Browsable(false)]
        public string Kind
        {
            get { return this.Description.Kind; }
        }

        
        /// <summary>
        /// Название элемента, используемое для отображения. Если для свойства Name не задано,
        /// то используется DisplayName типа элемента
        /// </summary>
        public string DisplayName
        {
            get { return this.Description.DisplayName; }
        }

        /// <summary>
        /// Родительский узел
        /// </summary>
        public ISchemeElement Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
            }
        }
        /// <summary>
        /// Возможность запуска элемента 
        /// </summary>
        public bool IsStartable
        {
            get
            {
                // A root is always startable. Other elements use the IsStartable flag, which
                // defaults to false when it is missing or not boolean.
                if (this.IsRoot)
                    return true;

                Property property = PropertiesHlp.FindStandartProperty("IsStartable", this.Data.Properties);
                if (property != null && property.Value != null && property.Value.GetType() == typeof(bool))
                    return (bool)property.Value;
                
                return false;

            }
        }

        public bool IsMonoliteRuntime
        {
            get
            {
                // Defaults to true when the flag is missing or not boolean, the opposite of
                // IsStartable's default.
                Property property = PropertiesHlp.FindStandartProperty("IsMonoliteRuntime", this.Data.Properties);
                if (property != null && property.Value != null && property.Value.GetType() == typeof(bool))
                    return (bool)property.Value;
                else
                    return true;
            }
        }

        public bool IsPermanentStarted
        {
            get
            {
                // Defaults to true when the flag is missing or not boolean.
                Property property = PropertiesHlp.FindStandartProperty("IsPermanentStarted", this.Data.Properties);
                if (property != null && property.Value != null && property.Value.GetType() == typeof(bool))
                    return (bool)property.Value;
                else
                    return true;
            }
            set
            {
                // Setting does nothing when the element has no IsPermanentStarted property.
                Property property = PropertiesHlp.FindStandartProperty("IsPermanentStarted", this.Data.Properties);
                if (property != null)
                    property.Value = value;
            }
                
        }

        public bool IsStarted
        {
            get { return this._IsStarted; }
            set { this._IsStarted = value; }
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone(null);
        }

        public ISchemeElement Clone(ISchemeElement parent)
        {
            // Copies by round-tripping through the persist form. The snapshot passes through
            // ChangePersistIds before a new element is built from it with the same description.
            IPersistElement persist = PersistElement;
            PropertiesHlp.ChangePersistIds(persist);
            return new SchemeElement(Description, persist);
        }

        public override string ToString()
        {
            // Returns the resolved tree name, so calling it can run the sibling uniqueness check
            // and a tick update.
            return NameInTree;
        }

        #endregion

        #region ISchemeElement Members


        public bool IsReferencesContainer
        {
            get
            {
                // True as soon as any property holds another scheme element as its value.
                foreach (Property property in Properties)
                {
                    if (property.Value is ISchemeElement)
                        return true;
                }
                return false;
            }
        }

        public ISchemeElement[] References
        {
            get
            {
                // An element that itself holds references returns null. Otherwise the result
                // gathers the element-valued properties of those direct children that hold
                // references, one level deep.
                if (IsReferencesContainer)
                    return null;
                ArrayList array = new ArrayList();
                foreach (SchemeElement child in ChildElements)
                {
                    if (child.IsReferencesContainer)
                    {
                        foreach (Property property in child.Properties)
                        {
                            if (property.Value is ISchemeElement)
                            {
                                array.Add(property.Value);
                            }
                        }
                    }
                }
                return (ISchemeElement[])array.ToArray(typeof(ISchemeElement));
            }
        }


        public ISchemeElementData Data
        {
            // Data, TreeElement and Services all return this element itself, seen through
            // different interfaces.
            get { return this; }
        }

        public ISchemeTreeElement TreeElement
        {
            get { return this; }
        }

        ISchemeTreeServices _TreeServices;
        public ISchemeTreeServices TreeServices
        {
            get
            {
                if (_TreeServices == null)
                    _TreeServices = new SchemeTreeServices(this);
                return _TreeServices;
            }
        }

        public ISchemeElementServices Services
        {
            get { return this; }
        }
        MasterOpc.Engine.ISchemerItem _SchemerItem;

        public MasterOpc.Engine.ISchemerItem SchemerItem
        {
            get
            {
                if (_SchemerItem == null)
                    _SchemerItem = new SchemerItem(this);
                return _SchemerItem;
            }
        }
		#endregion

        IElementDescription ISchemeElementData.Description
        {
            get
            {
                return Description;
            }
            set
            {
                // Goes through the Description setter. A description that is not an
                // ElementDescription becomes null there, which makes the element a root.
                Description = value as ElementDescription;
            }
        }

        #region IChangeTickable Members

        IChangeTickable GetTickableParent()
        {
            return Parent as IChangeTickable;
        }

        ChangeTickKeeper _tickKeeper;
        public IChangeTickKeeper TickKeeper
        {
            get {
                // Created on first use. The parent delegate is only called later, so it sees
                // whatever Parent is set at that moment.
                if(_tickKeeper == null)
                    _tickKeeper = new ChangeTickKeeper(new ChangeTickKeeper.GetChangeTickParentHandler(this.GetTickableParent));
                return _tickKeeper;
            }
        }

        /// <summary>
        /// Set to the timer reading at construction and restamped by every SetDirty.
        /// </summary>
        public long ChangeTick = Win32.HighPerformanceTimer.Now;

        #endregion
    }

    /// <summary>
    /// Name and display-name pair built by SchemeElement.Methods; neither value can change after
    /// construction.
    /// </summary>
    public class SchemeElementMethod : ISchemeElementMethod
    {
        string _Name;
        string _DisplayName;

        public SchemeElementMethod(string name, string displayName)
        {
            _Name = name;
            _DisplayName = displayName;
        }

        #region ISchemeElementMethod Members

        public string Name
        {
            get { return _Name; }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
        }

        #endregion
    }
}
