/*
 * Describes a named image for XML serialization, with its data kept as a string and an optional
 * transparent color stored as separate red, green and blue fields.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;

using ALVAVIOSystem.Library.GUI;

using MasterOpc.Configurator.GUI;

namespace MasterOpc.Configurator
{
	public class ImageDescription
	{
		public class ColorForXml
		{		
			public int Red = 255;
			public int Green = 255;
			public int Blue = 255;
		}


		[XmlAttribute("name")]
		public string Name = "";

		public string Data = "";

		[XmlElement("TransparentColor")]
		public ColorForXml TransparentColorForXml;

		[XmlIgnore]
		public Color TransparentColor
		{
			get
			{
				// When the XML has no TransparentColor element, white is used; Color.FromArgb
				// throws if any component is outside 0 to 255.
				if (TransparentColorForXml == null)
					return Color.White;


				return 
					Color.FromArgb( 
						TransparentColorForXml.Red, 
						TransparentColorForXml.Green, 
						TransparentColorForXml.Blue);
			}
		}

	}
}
