/*
 * Defines the configurator's exception types. Each one formats its localized message in a static
 * helper called from the base constructor, so callers pass only the offending values.
 * WrongKindExcepton also offers a static Assert that throws on a kind mismatch.
 */
using System;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class UncompartibleLibraryException: Exception
	{
		public UncompartibleLibraryException(IPersistElement lib): base(MakeString(lib))
		{
		}

		private static string MakeString(IPersistElement lib)
		{
			// Category and kind are read from the element through PersistHlp, so the message shows
			// which category and type the library has.
			return string.Format("Библиотека не может быть вставлена в выделенный элемент. Категория библиотеки '{0}', тип '{1}'", PersistHlp.GetCategoryOfElement(lib), PersistHlp.GetKindOfElement(lib));
		}
	}

	public class WrongKindExcepton: Exception
	{
		public WrongKindExcepton(string expectedKind, string actualKind): base(MakeString(expectedKind, actualKind))
		{
		}

		private static string MakeString(string expectedKind, string actualKind)
		{
			return string.Format("Не соответствие Kind-ов, ожидалось '{0}' на самом деле '{1}'", expectedKind, actualKind);
		}

		public static void Assert(string expectedKind, string actualKind)
		{
			// Ordinary string comparison is used, so it is case-sensitive. Two null kinds count as
			// equal and do not throw.
			if (expectedKind != actualKind)
				throw new WrongKindExcepton(expectedKind, actualKind);
		}
	}

	public class EmptyFieldException: Exception
	{
		public EmptyFieldException(string fieldName): base(MakeMessage(fieldName))
		{
		}

		static private string MakeMessage(string fieldName)
		{
			return string.Format("Поле '{0}' не проинициализировано", fieldName);
		}
	}

	public class NoChildsElementsException: Exception
	{
		public NoChildsElementsException(string className): base(string.Format("У класса '{0}' нет дочерних элементов", className))
		{}
	}

	public class TypeDescriptionNullException: Exception
	{
		public TypeDescriptionNullException() : base("Поле TypeDescription не установлено. Обязательно нужно установить")
		{ }
	}

	/// <summary>
	/// Exception, означающий некорректный тип параметра.
	/// </summary>
	public class WrongTypeException: Exception
	{
		/// <summary>
		/// Only the short type names reach the message, so types with the same name in different
		/// namespaces read identically.
		/// </summary>
		public WrongTypeException(Type wrongType, Type expectedType): this(wrongType.Name, expectedType.Name)
		{
		}

		public WrongTypeException(string wrongType, string expectedType) : base(MakeMessage(wrongType, expectedType))
		{
		}

		static private string MakeMessage(string wrongType, string expectedType)
		{
			// The expected type is placed first in the text, although both constructors take the
			// wrong type first.
			return string.Format("Ошибка с типами: ожидался тип '{0}', а он на самом деле '{1}'", expectedType, wrongType);
		}
	}

	public class ArgumentOutOfIntervalException: ArgumentOutOfRangeException
	{
        static string format = "Значение должно быть в пределах\r\nот '{0}' до '{1}',\r\nполученное значение: '{2}'.";

		/// <summary>
		/// paramName goes to the base ArgumentOutOfRangeException, which keeps it in ParamName.
		/// </summary>
		public ArgumentOutOfIntervalException(string paramName, object value, object min, object max): base(paramName, MakeMessage(value, min, max))
		{
		}

		static private string MakeMessage(object value, object min, object max)
		{
			// A null bound is shown as an unlimited marker, so one-sided ranges can be reported.
			// For example, min 0, max null and value 150 report 0 as the lower bound, the marker
			// as the upper bound, and 150. value must not be null, because ToString is called on
			// it.
			return string.Format(format, min!=null ? min.ToString() : "без огр.", max!=null? max.ToString(): "без огр.", value.ToString());
		}
	}

	public class ArgumentWrongFormatException: ArithmeticException
	{
		public ArgumentWrongFormatException(string input, string pattern): base(MakeMessage(input, pattern))
		{
		}
		static private string MakeMessage(string input, string pattern)
		{
			return string.Format("Строка \r\n'{0}' \r\nне соответствует формату \r\n'{1}'.", input, pattern);
		}
	}
}
