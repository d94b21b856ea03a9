using TorteBex.Library;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Функция описывающая структуру ссылок, 
	/// причем контроллеры определяют связь по типу строки, 
	/// соотвественно в этой функции такой строки нету, 
	/// предпологается что она будет записывать на диск некое 
	/// значение типу строки, и по этой строке ссылка, например 
	/// может определить с какой категорией её линковать.
	/// </summary>
	public class PropRefDescription : PropertyDescription
	{
		/// <summary>
		/// The parameterless constructor is required for XML deserialization.
		/// </summary>
		public PropRefDescription(){}

		string _RefCategory;

		[System.Xml.Serialization.XmlAttribute("category")]
		public string RefCategory
		{
			get
			{
				return _RefCategory;
			}
			set
			{
				_RefCategory = StringHlp2.Intern(value);
			}
		}
	}

}
