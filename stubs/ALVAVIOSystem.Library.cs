// Stand-in for the ALVAVIOSystem.Library utility and property grid library (not available
// here): only the members that the configurator calls, written from its callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Serialization;
using ALVAVIOSystem.Library.Functors;

namespace ALVAVIOSystem.Library.Functors
{
	public delegate bool IsEqualFunctor(object left, object right);
	public delegate object GetFunctor();
	public delegate object TransformFunctor(object source);
}

namespace ALVAVIOSystem.Library
{
	public static class StringHlp
	{
		public static bool IsEmpty(string s)
		{
			return s == null || s.Length == 0;
		}
	}

	public class FException : Exception
	{
		public FException(string format, params object[] args)
			: base(string.Format(format, args))
		{
		}
	}

	public static class ArrayHlp
	{
		/// <summary>
		/// All items of the collections in order; a null collection is skipped.
		/// </summary>
		public static ArrayList Merge(ICollection[] collections)
		{
			ArrayList result = new ArrayList();
			foreach (ICollection collection in collections)
			{
				if (collection != null)
					result.AddRange(collection);
			}
			return result;
		}

		public static object FirstElement(ICollection collection)
		{
			foreach (object item in collection)
				return item;
			return null;
		}

		/// <summary>
		/// Moves count items that start at startIndex by offset places.
		/// </summary>
		public static void MoveSelectedElements(ArrayList list, int startIndex, int count, int offset)
		{
			ArrayList block = new ArrayList(list.GetRange(startIndex, count));
			list.RemoveRange(startIndex, count);
			list.InsertRange(startIndex + offset, block);
		}
	}

	public static class Converting
	{
		public static object FromInvariantString(string text, Type type)
		{
			if (text == null)
				return null;
			if (type == typeof(string))
				return text;
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}

		public static object OldValue2Value(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	public static class ObjectHlp
	{
		public static object GetDefaultValue(Type type)
		{
			if (type.IsValueType)
				return Activator.CreateInstance(type);
			return null;
		}

		/// <summary>
		/// Invariant text of a value; an array is written as the XML that its type's serializer
		/// reads back.
		/// </summary>
		public static string ToString(object value)
		{
			if (value == null)
				return null;
			if (value.GetType().IsArray)
			{
				using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
				{
					XmlSerialization2.GetSerializer(value.GetType()).Serialize(writer, value);
					return writer.ToString();
				}
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	public static class TypeHlp
	{
		private static readonly Hashtable keywords = MakeKeywords();

		private static Hashtable MakeKeywords()
		{
			Hashtable table = new Hashtable();
			table["bool"] = typeof(bool);
			table["byte"] = typeof(byte);
			table["sbyte"] = typeof(sbyte);
			table["char"] = typeof(char);
			table["short"] = typeof(short);
			table["ushort"] = typeof(ushort);
			table["int"] = typeof(int);
			table["uint"] = typeof(uint);
			table["long"] = typeof(long);
			table["ulong"] = typeof(ulong);
			table["float"] = typeof(float);
			table["double"] = typeof(double);
			table["decimal"] = typeof(decimal);
			table["string"] = typeof(string);
			table["object"] = typeof(object);
			return table;
		}

		/// <summary>
		/// A type named by a C# keyword, a framework name, or either followed by [].
		/// </summary>
		public static Type StringToType(string name)
		{
			if (name.EndsWith("[]"))
				return StringToType(name.Substring(0, name.Length - 2)).MakeArrayType();
			Type type = (Type)keywords[name];
			if (type != null)
				return type;
			return Type.GetType(name, true);
		}
	}

	public static class XmlSerialization2
	{
		private static readonly Hashtable serializers = new Hashtable();

		public static XmlSerializer GetSerializer(Type type)
		{
			lock (serializers)
			{
				XmlSerializer serializer = (XmlSerializer)serializers[type];
				if (serializer == null)
				{
					serializer = new XmlSerializer(type);
					serializers[type] = serializer;
				}
				return serializer;
			}
		}
	}

	public static class XmlSerialization
	{
		public static void Save(object obj, string fileName)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(fileName, settings))
			{
				XmlSerialization2.GetSerializer(obj.GetType()).Serialize(writer, obj);
			}
		}

		public static object Load(Type type, string fileName)
		{
			using (Stream stream = File.OpenRead(fileName))
			{
				return Load(type, stream);
			}
		}

		public static object Load(Type type, TextReader reader)
		{
			return XmlSerialization2.GetSerializer(type).Deserialize(reader);
		}

		public static object Load(Type type, Stream stream)
		{
			return XmlSerialization2.GetSerializer(type).Deserialize(stream);
		}
	}

	public static class NewNameGenerator
	{
		/// <summary>
		/// The name itself when no other item has it, else the name with the smallest free number
		/// added.
		/// </summary>
		public static string MakeUniqueName(string name, ICollection others, TransformFunctor nameOf)
		{
			ArrayList names = new ArrayList();
			foreach (object other in others)
				names.Add(nameOf(other));
			string result = name;
			for (int i = 1; names.Contains(result); i++)
				result = name + i;
			return result;
		}
	}

	/// <summary>
	/// A collection whose items the subclass brings up to date before each read.
	/// </summary>
	public abstract class SynchronizedCollection : ICollection
	{
		private ArrayList items = new ArrayList();

		protected abstract void Synchronize(ArrayList items);

		private ArrayList Items
		{
			get
			{
				Synchronize(items);
				return items;
			}
		}

		public int Count
		{
			get { return Items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		public void CopyTo(Array array, int index)
		{
			Items.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return items; }
		}
	}

	public static class Synchronizer
	{
		/// <summary>
		/// Lefts: items only on the left; Rights: items only on the right; Boths: the left items
		/// that matched.
		/// </summary>
		public class SynchroResults
		{
			public Array Lefts;
			public Array Rights;
			public Array Boths;

			public SynchroResults(ArrayList lefts, ArrayList rights, ArrayList boths)
			{
				Lefts = lefts.ToArray();
				Rights = rights.ToArray();
				Boths = boths.ToArray();
			}
		}

		public static SynchroResults Synchronize(ICollection items, ICollection sources, IsEqualFunctor isEqual)
		{
			ArrayList lefts = new ArrayList();
			ArrayList boths = new ArrayList();
			ArrayList rights = new ArrayList(sources);
			foreach (object item in items)
			{
				int index = -1;
				for (int i = 0; i < rights.Count && index < 0; i++)
				{
					if (isEqual(item, rights[i]))
						index = i;
				}
				if (index < 0)
				{
					lefts.Add(item);
				}
				else
				{
					boths.Add(item);
					rights.RemoveAt(index);
				}
			}
			return new SynchroResults(lefts, rights, boths);
		}

		/// <summary>
		/// The same by sorting both sides and walking them together.
		/// </summary>
		public static SynchroResults SynchronizeFast(ICollection lefts, ICollection rights,
			IComparer leftComparer, IComparer rightComparer, IComparer leftRightComparer)
		{
			ArrayList sortedLefts = new ArrayList(lefts);
			sortedLefts.Sort(leftComparer);
			ArrayList sortedRights = new ArrayList(rights);
			sortedRights.Sort(rightComparer);
			ArrayList onlyLefts = new ArrayList();
			ArrayList onlyRights = new ArrayList();
			ArrayList boths = new ArrayList();
			int l = 0;
			int r = 0;
			while (l < sortedLefts.Count || r < sortedRights.Count)
			{
				int compare;
				if (l == sortedLefts.Count)
					compare = 1;
				else if (r == sortedRights.Count)
					compare = -1;
				else
					compare = leftRightComparer.Compare(sortedLefts[l], sortedRights[r]);
				if (compare < 0)
				{
					onlyLefts.Add(sortedLefts[l++]);
				}
				else if (compare > 0)
				{
					onlyRights.Add(sortedRights[r++]);
				}
				else
				{
					boths.Add(sortedLefts[l++]);
					r++;
				}
			}
			return new SynchroResults(onlyLefts, onlyRights, boths);
		}
	}

	/// <summary>
	/// The name shown for a property in the grid.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class DisplayNameAttribute : Attribute
	{
		private string name;

		public DisplayNameAttribute(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The attribute's text, or the descriptor's own display name when it has none.
		/// </summary>
		public static string GetName(PropertyDescriptor descriptor)
		{
			DisplayNameAttribute attribute = (DisplayNameAttribute)descriptor.Attributes[typeof(DisplayNameAttribute)];
			if (attribute != null)
				return attribute.Name;
			return descriptor.DisplayName;
		}
	}

	/// <summary>
	/// Names the property of the same object whose values the grid offers for this one.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ValuesCollectionAttribute : Attribute
	{
		private string propertyName;

		public ValuesCollectionAttribute(string propertyName)
		{
			this.propertyName = propertyName;
		}

		public string PropertyName
		{
			get { return propertyName; }
		}
	}

	public static class PropertyDescriptorHlp
	{
		public static PropertyDescriptorCollection NewEmptyPropDescrCollection
		{
			get { return new PropertyDescriptorCollection(new PropertyDescriptor[0]); }
		}

		/// <summary>
		/// The object's properties and its public fields.
		/// </summary>
		public static ICollection GetPropertiesAndFields(object obj)
		{
			ArrayList result = new ArrayList(TypeDescriptor.GetProperties(obj));
			foreach (System.Reflection.FieldInfo field in obj.GetType().GetFields())
				result.Add(new FieldPropertyDescriptor(field));
			return result;
		}

		private class FieldPropertyDescriptor : PropertyDescriptor
		{
			private System.Reflection.FieldInfo field;

			public FieldPropertyDescriptor(System.Reflection.FieldInfo field)
				: base(field.Name, (Attribute[])field.GetCustomAttributes(typeof(Attribute), true))
			{
				this.field = field;
			}

			public override Type ComponentType { get { return field.DeclaringType; } }
			public override Type PropertyType { get { return field.FieldType; } }
			public override bool IsReadOnly { get { return field.IsInitOnly; } }
			public override bool CanResetValue(object component) { return false; }
			public override void ResetValue(object component) { }
			public override bool ShouldSerializeValue(object component) { return false; }

			public override object GetValue(object component)
			{
				return field.GetValue(component);
			}

			public override void SetValue(object component, object value)
			{
				field.SetValue(component, value);
				OnValueChanged(component, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Descriptors that show other descriptors and read, write and ask read-only through this
	/// owner; usable as a property grid's selected object.
	/// </summary>
	public class WrappedPropertyDescriptors : ICustomTypeDescriptor
	{
		private PropertyDescriptorCollection properties;

		public WrappedPropertyDescriptors(ICollection descriptors)
		{
			properties = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			foreach (PropertyDescriptor descriptor in descriptors)
				properties.Add(new WrappedPropertyDescriptor(this, descriptor));
		}

		/// <summary>
		/// The object that the source descriptor reads from.
		/// </summary>
		public virtual object Unwrap(object component, PropertyDescriptor sourceProperty)
		{
			return component;
		}

		public virtual bool GetIsReadOnly(bool sourceValue, PropertyDescriptor sourceProperty)
		{
			return sourceValue;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return properties;
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection result = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			foreach (PropertyDescriptor descriptor in properties)
			{
				if (attributes == null || descriptor.Attributes.Contains(attributes))
					result.Add(descriptor);
			}
			return result;
		}

		public AttributeCollection GetAttributes() { return AttributeCollection.Empty; }
		public string GetClassName() { return GetType().Name; }
		public string GetComponentName() { return null; }
		public TypeConverter GetConverter() { return new TypeConverter(); }
		public EventDescriptor GetDefaultEvent() { return null; }
		public PropertyDescriptor GetDefaultProperty() { return null; }
		public object GetEditor(Type editorBaseType) { return null; }
		public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
		public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
		public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
	}

	public class WrappedPropertyDescriptor : PropertyDescriptor
	{
		private WrappedPropertyDescriptors owner;
		private PropertyDescriptor source;

		public WrappedPropertyDescriptor(WrappedPropertyDescriptors owner, PropertyDescriptor source)
			: base(source)
		{
			this.owner = owner;
			this.source = source;
		}

		public override Type ComponentType { get { return source.ComponentType; } }
		public override Type PropertyType { get { return source.PropertyType; } }
		public override TypeConverter Converter { get { return source.Converter; } }

		public override bool IsReadOnly
		{
			get { return owner.GetIsReadOnly(source.IsReadOnly, source); }
		}

		public override object GetValue(object component)
		{
			return source.GetValue(owner.Unwrap(component, source));
		}

		public override void SetValue(object component, object value)
		{
			source.SetValue(owner.Unwrap(component, source), value);
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool CanResetValue(object component)
		{
			return source.CanResetValue(owner.Unwrap(component, source));
		}

		public override void ResetValue(object component)
		{
			source.ResetValue(owner.Unwrap(component, source));
		}

		public override bool ShouldSerializeValue(object component)
		{
			return source.ShouldSerializeValue(owner.Unwrap(component, source));
		}

		public override object GetEditor(Type editorBaseType)
		{
			return source.GetEditor(editorBaseType);
		}
	}

	/// <summary>
	/// Shows a descriptor under the text of its DisplayName attribute; a property with a
	/// ValuesCollection attribute is edited by choosing among those values.
	/// </summary>
	public class DisplayNamePropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor source;

		public DisplayNamePropertyDescriptor(PropertyDescriptor source)
			: base(source)
		{
			this.source = source;
		}

		public override string DisplayName
		{
			get { return DisplayNameAttribute.GetName(source); }
		}

		public override Type ComponentType { get { return source.ComponentType; } }
		public override Type PropertyType { get { return source.PropertyType; } }
		public override bool IsReadOnly { get { return source.IsReadOnly; } }
		public override TypeConverter Converter { get { return source.Converter; } }
		public override object GetValue(object component) { return source.GetValue(component); }
		public override bool CanResetValue(object component) { return source.CanResetValue(component); }
		public override void ResetValue(object component) { source.ResetValue(component); }
		public override bool ShouldSerializeValue(object component) { return source.ShouldSerializeValue(component); }

		public override void SetValue(object component, object value)
		{
			source.SetValue(component, value);
			OnValueChanged(component, EventArgs.Empty);
		}

		public override object GetEditor(Type editorBaseType)
		{
			if (Attributes[typeof(ValuesCollectionAttribute)] != null && editorBaseType == typeof(UITypeEditor))
				return new GUI.SelectFromArrayEditor();
			return source.GetEditor(editorBaseType);
		}
	}
}

namespace ALVAVIOSystem.Library.GUI
{
	public interface ITreeElement
	{
		string DisplayName { get; }
		ITreeElement[] ChildElements { get; }
	}

	/// <summary>
	/// A checked node of a tree of ITreeElement: Tag is the element.
	/// </summary>
	public interface ISelectedTreeNode
	{
		object Tag { get; }
		ISelectedTreeNode[] SelectedChilds { get; }
	}

	public enum CheckParentIf
	{
		AnyChildChecked
	}

	/// <summary>
	/// A tree of check boxes; SelectedElements is the checked part of the tree.
	/// </summary>
	public class SelectItemsFromTreeDialog : Form
	{
		private class SelectedTreeNode : ISelectedTreeNode
		{
			private object tag;
			private ISelectedTreeNode[] selectedChilds;

			public SelectedTreeNode(object tag, ISelectedTreeNode[] selectedChilds)
			{
				this.tag = tag;
				this.selectedChilds = selectedChilds;
			}

			public object Tag { get { return tag; } }
			public ISelectedTreeNode[] SelectedChilds { get { return selectedChilds; } }
		}

		private TreeView tree = new TreeView();
		private CheckParentIf checkParentIf;

		public SelectItemsFromTreeDialog(ITreeElement[] elements)
		{
			tree.CheckBoxes = true;
			tree.Dock = DockStyle.Fill;
			AddNodes(tree.Nodes, elements);
			tree.AfterCheck += new TreeViewEventHandler(OnAfterCheck);
			Controls.Add(tree);
			Controls.Add(OkCancelPanel(this));
		}

		public CheckParentIf CheckParentIf
		{
			get { return checkParentIf; }
			set { checkParentIf = value; }
		}

		public ISelectedTreeNode[] SelectedElements
		{
			get { return Checked(tree.Nodes); }
		}

		private static void AddNodes(TreeNodeCollection nodes, ITreeElement[] elements)
		{
			foreach (ITreeElement element in elements)
			{
				TreeNode node = nodes.Add(element.DisplayName);
				node.Tag = element;
				AddNodes(node.Nodes, element.ChildElements);
			}
		}

		private void OnAfterCheck(object sender, TreeViewEventArgs e)
		{
			if (checkParentIf == CheckParentIf.AnyChildChecked && e.Node.Checked
				&& e.Node.Parent != null && !e.Node.Parent.Checked)
				e.Node.Parent.Checked = true;
		}

		private static ISelectedTreeNode[] Checked(TreeNodeCollection nodes)
		{
			ArrayList result = new ArrayList();
			foreach (TreeNode node in nodes)
			{
				if (node.Checked)
					result.Add(new SelectedTreeNode(node.Tag, Checked(node.Nodes)));
			}
			return (ISelectedTreeNode[])result.ToArray(typeof(ISelectedTreeNode));
		}

		internal static Panel OkCancelPanel(Form form)
		{
			Panel panel = new Panel();
			panel.Dock = DockStyle.Bottom;
			panel.Height = 32;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Right;
			Button cancel = new Button();
			cancel.Text = "Отмена";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Dock = DockStyle.Right;
			panel.Controls.Add(ok);
			panel.Controls.Add(cancel);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			return panel;
		}
	}

	/// <summary>
	/// Asks for one value of the given type.
	/// </summary>
	public class SimpleInput : Form
	{
		private TextBox input = new TextBox();
		private Type type = typeof(string);

		public SimpleInput()
		{
			input.Dock = DockStyle.Top;
			Controls.Add(input);
			Controls.Add(SelectItemsFromTreeDialog.OkCancelPanel(this));
			Height = 100;
		}

		public Type Type
		{
			get { return type; }
			set { type = value; }
		}

		public object Value
		{
			get { return TypeDescriptor.GetConverter(type).ConvertFromString(input.Text); }
			set { input.Text = Convert.ToString(value); }
		}
	}

	/// <summary>
	/// A drop-down list of values: those it is given, or else those of the property that the
	/// edited property's ValuesCollection attribute names.
	/// </summary>
	public class SelectFromArrayEditor : UITypeEditor
	{
		private ICollection values;

		public SelectFromArrayEditor()
		{
		}

		public SelectFromArrayEditor(ICollection values)
		{
			this.values = values;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		private ICollection GetValues(ITypeDescriptorContext context)
		{
			if (values != null)
				return values;
			ValuesCollectionAttribute attribute = (ValuesCollectionAttribute)context.PropertyDescriptor.Attributes[typeof(ValuesCollectionAttribute)];
			return (ICollection)TypeDescriptor.GetProperties(context.Instance, false)[attribute.PropertyName].GetValue(context.Instance);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			ListBox list = new ListBox();
			foreach (object item in GetValues(context))
				list.Items.Add(item);
			list.SelectedItem = value;
			list.Click += delegate { service.CloseDropDown(); };
			service.DropDownControl(list);
			if (list.SelectedItem != null)
				return list.SelectedItem;
			return value;
		}
	}

	/// <summary>
	/// An expandable converter that shows DisplayName texts and hides Browsable(false).
	/// </summary>
	public class LocalizedExtendedConverter : ExpandableObjectConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection result = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(value, attributes, false))
			{
				if (descriptor.IsBrowsable)
					result.Add(new DisplayNamePropertyDescriptor(descriptor));
			}
			return result;
		}
	}
}

namespace ALVAVIOSystem.Library.GUI.AdditionalMenuItems
{
	public interface IAdditionalMenuItem
	{
		string Name { get; }
		bool IsEnabled { get; }
		void Execute();
	}
}
