/*
 * Tests ReadOnlyPropertiesWrapper and PropertyCollectionAdapter. The wrapper exposes the wrapped
 * object's properties through TypeDescriptor and reports each one read-only whenever its functor
 * returns true. The adapter looks properties up by name and by position.
 */
using System;
using System.ComponentModel;
using AlvaVio.MasterOpc.Common;
using MasterOpc.Configurator.GUI;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class PropertyViewTests
	{
		[Fact]
		public void ReadOnlyWrapperLocksEveryPropertyWhenItsFunctorSays()
		{
			bool locked = false;
			SchemeEditorHlp.IncrementPropertiesArgs args = new SchemeEditorHlp.IncrementPropertiesArgs();
			ReadOnlyPropertiesWrapper wrapper = new ReadOnlyPropertiesWrapper(args, delegate { return locked; });
			PropertyDescriptor start = TypeDescriptor.GetProperties(wrapper)["StartValue"];
			Assert.False(start.IsReadOnly);
			start.SetValue(wrapper, 5);
			Assert.Equal(5, args.StartValue);
			Assert.NotNull(TypeDescriptor.GetProperties(wrapper)["_propertyNames"]);
			locked = true;
			// The same descriptor flips to read-only once the functor's captured flag changes, so
			// the functor is consulted on each read.
			Assert.True(start.IsReadOnly);

			Sample sample = new Sample();
			ReadOnlyPropertiesWrapper element = new ReadOnlyPropertiesWrapper(sample["COM-порт.Счётчик.Регистр"], delegate { return locked; });
			PropertyDescriptor index = TypeDescriptor.GetProperties(element)["Index"];
			Assert.Equal(2, index.GetValue(element));
			Assert.True(index.IsReadOnly);
		}

		[Fact]
		public void PropertyCollectionAdapterLooksUpByName()
		{
			Sample sample = new Sample();
			SchemeElement register = sample["COM-порт.Счётчик.Регистр"];
			PropertyCollectionAdapter adapter = new PropertyCollectionAdapter(register.Properties);
			Assert.Same(register.FindProperty("Index"), adapter["Index"]);
			// Position 1 is Index, since a Register's properties begin with Source and then Index.
			Assert.Same(register.FindProperty("Index"), ((IPropertyCollection)adapter)[1]);
			Assert.Null(adapter.Find("Нет"));
			// Unlike Find, which returns null, the name indexer throws for an unknown name.
			Assert.Throws<ArgumentException>(delegate { return adapter["Нет"]; });
		}
	}
}
