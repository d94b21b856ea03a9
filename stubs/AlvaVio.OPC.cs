// Stand-in for the AlvaVio.OPC library (not available here): OPC item ids, whose names are
// joined with '.'.
using System;
using System.Text;

namespace AlvaVio.OPC
{
	public static class StringSeparation
	{
		public const char Separator = '.';

		/// <summary>
		/// The names of an item id; a leading separator gives an empty first name.
		/// </summary>
		public static string[] Split(string fullName)
		{
			return fullName.Split(Separator);
		}

		public static void AddToEnd(StringBuilder fullName, string name)
		{
			if (fullName.Length > 0)
				fullName.Append(Separator);
			fullName.Append(name);
		}

		public static string AddToEnd(string head, string tail)
		{
			if (string.IsNullOrEmpty(head))
				return tail;
			return head + Separator + tail;
		}
	}

	public class InvalidItemIdException : Exception
	{
		public InvalidItemIdException(string itemId)
			: base(string.Format("Неизвестный идентификатор элемента '{0}'", itemId))
		{
		}
	}
}
