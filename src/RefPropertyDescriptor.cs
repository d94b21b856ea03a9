/*
 * Behaves like MyPropertyDescriptor, but always edits its value with a SelectFromArrayEditor built
 * over the element collection given to the constructor.
 */
using System;
using ALVAVIOSystem.Library.GUI;
using MasterOpc.Configurator;
using MasterOpc.Configurator.GUI;

namespace MasterOpc.Configurator
{
	public class RefPropertyDescriptor : MyPropertyDescriptor
	{
		private System.Collections.ICollection elements;

		public RefPropertyDescriptor(Property prop, System.Collections.ICollection elements)
			:base(prop)
		{
			this.elements = elements;
		}

		public override object GetEditor(Type editorBaseType)
		{
			return new SelectFromArrayEditor(elements);
		}
	}
}
