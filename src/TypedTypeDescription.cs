/*
 * Gives each kind of type description its own checks, editor and converter. TypedFactory picks a
 * subclass from the description's kind. VerifyValue runs the type, format and range checks in that
 * order, and each does nothing unless a subclass overrides it. Exact simple types check values
 * against the first exact interval, IP addresses are matched against a pattern, file names get a
 * file-dialog editor, and enumerations get a converter between stored values and member display
 * names.
 */
using System;

using System.Windows.Forms;

using System.Collections;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Globalization;

namespace MasterOpc.Configurator
{
    #region Enum


    /// <summary>
    /// Converter for enumeration properties. The members are offered as standard values, and the
    /// list is exclusive only when the type description is exact.
    /// </summary>
    public class EnumMemberTypeConverter : TypeConverter 
    {
        TypeDescription typeDesc;

        public EnumMemberTypeConverter(TypeDescription typeDesc)
        {
            this.typeDesc = typeDesc;
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
       public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            
            return typeDesc.IsExact;
        }
       public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Offers each member's typed Value, so building the list converts every member's
            // string through the type description.
            ArrayList values = new ArrayList();
            foreach (EnumMember member in typeDesc.EnumMembers)
            {
                values.Add(member.Value);
            }
            return new StandardValuesCollection(values);

        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Input equal to a member's display name yields that member's value. Other input is
            // passed to Convert.ChangeType with the description's value type, so with an Int32
            // value type the string 5 becomes the number 5.
            foreach (EnumMember member in typeDesc.EnumMembers)
            {
                if (value.ToString() == member.DisplayName)
                    return member.Value;
            }
            Type valueType = typeDesc.ValueType;
            try
            {
                // If the conversion fails, the error is traced and thrown again, so the input is
                // rejected.
                return Convert.ChangeType(value, valueType);
            }
            catch (Exception ex)
            {
                PrilaNo.Diagnostics.TraceHlp.WriteException(ex);
                throw;
            }
                
                
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Values are matched with Object.Equals, so a boxed Int32 5 matches a member whose
            // Value is Int32 5 but not one holding Int64 5. Unmatched values fall back to the base
            // TypeConverter.
            foreach (EnumMember member in typeDesc.EnumMembers)
            {
                if (Object.Equals(value, member.Value))
                    return member.DisplayName;

            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

#endregion
    /// <summary>
    /// Base for per-kind behaviour. Every hook is empty or returns null, so a kind without an
    /// override accepts any value and has no editor or converter.
    /// </summary>
    public abstract class TypedTypeDescription
    {
        public void VerifyValue(object value)
        {
            // The checks run in the order type, format, range, and the first one that throws stops
            // the rest.
            AssertValueType(value);
            AssertValueFormat(value);
            AssertValueRange(value);
        }
        
        /// <summary>
        /// Вернуть (при необходимости создать) редактор для типа
        /// </summary>
        public virtual object GetEditor()
        {
            return null;
        }

        protected virtual void AssertValueType(object value)
        {           
        }

        protected void AssertValueFormat(object value)
        {
        }

        protected virtual void AssertValueRange(object value)
        {
        }

        public virtual TypeConverter GetConverter()
        {
            return null;
        }

        public virtual void GenerateError(Exception exc)
        {
        }
    }

	public class EmptyTypeDescription: TypedTypeDescription
	{


        public EmptyTypeDescription()
		{
		}

	}

    
	public class TypedFactory
    {
        public static TypedTypeDescription GetTypedTypeDescription(TypeDescription desc)
        {
            // Kinds are matched as exact, case-sensitive strings. Any other kind, null included,
            // gets the empty description.
            switch (desc.Kind)
            {
                case "Filename":
                    return new FileNameTypeDescription();
                case "Ip":
                    return new IPTypeDescriptor();
                case "Enumeration":
                    return new EnumTypeDescription(desc);
                case "Simple":
                    return GetSimpleTypeDescription(desc);
                default: return new EmptyTypeDescription();
            }
        }

        private static TypedTypeDescription GetSimpleTypeDescription(TypeDescription desc)
        {
            // The description's exact flag decides whether range checks apply at all.
            if (desc.IsExact)
                return new ExactSimpleTypeDescription(desc);
            else
                return new InExactSimpleTypeDescription();
        }

	}

    public abstract class SimpleTypeDescription : TypedTypeDescription
    {
    }

    public class ExactSimpleTypeDescription : SimpleTypeDescription
    {
        TypeDescription desc;
        public ExactSimpleTypeDescription(TypeDescription desc)
        {
            this.desc = desc;
        }
        /// <summary>
        /// Returns the first interval with IsExact set, or null; any later exact interval is
        /// ignored.
        /// </summary>
        private Interval FindExactInterval()
        {
            Interval found = null;
            foreach (Interval interval in desc.Intervals)
            {
                if (interval.IsExact)
                {
                    found = interval;
                    break;
                }
            }
            return found;
        }

        private IComparable GetIComparable(object o)
        {
            IComparable icomparable = o as IComparable;

            if (icomparable == null)
            {
                throw new WrongTypeException(o.GetType(), typeof(IComparable));
            }

            return icomparable;
        }

        protected override void AssertValueRange(object value)
        {
            // Any value passes when there are no intervals or no exact interval. Otherwise each
            // set bound is compared with the value: with min 0 and max 10, a value of 11 gives
            // maxRes 1 and throws, while 5 gives minRes 1 and maxRes -1 and passes.
            if (desc.Intervals == null ||desc.Intervals.Length < 1)
                return;
            
            Interval exactInterval = FindExactInterval();
            if (exactInterval == null)
                return;
            int minRes = 0;
            int maxRes = 0;
            IComparable min=null, max=null;
            // The value and both bounds must implement IComparable, or WrongTypeException is
            // thrown; the bounds are converted through the interval's type description on each
            // read.
            IComparable val = GetIComparable(value);
            if (exactInterval.Min != null)
            {
                min = GetIComparable(exactInterval.Min);
                minRes = val.CompareTo(min);
            }
                
            if (exactInterval.Max!=null)
            {
                max = GetIComparable(exactInterval.Max);
                maxRes = val.CompareTo(max);
            }
            if(minRes < 0 || maxRes > 0)
                throw new ArgumentOutOfIntervalException("value", val, min, max);
        }
    }

    public class InExactSimpleTypeDescription : SimpleTypeDescription
    {
    }

	public class FileNameTypeDescription: TypedTypeDescription
	{
		/// <summary>
		/// Вернуть (при необходимости создать) редактор для типа
		/// </summary>
		public override object GetEditor()
		{
			// A new FileNameEditor is returned on each call; it lets the property be picked with a
			// file dialog.
			return new System.Windows.Forms.Design.FileNameEditor();
		}
	}

    public abstract class FormattedTypeDescriptor : TypedTypeDescription
    {
        public abstract string Pattern
        {
            get;
        }

        protected override void AssertValueRange(object value)
        {
            // Serves as the range check for formatted kinds. The value is taken as a string and
            // must match Pattern, or an ArgumentException is thrown. The regex is built again on
            // every call.
            string str = value as string;
            Regex regex = new Regex(Pattern, RegexOptions.Compiled);
            Match match = regex.Match(str);
            if (!match.Success)
            {
                throw new ArgumentException();
            }
        }
    }

    class IPTypeDescriptor : FormattedTypeDescriptor
    {
        public override string Pattern
        {
            get
            {
                return "^(25[0-5]|2[0-4]\\d|1?\\d?\\d)(\\.(25[0-5]|2[0-4]\\d|1?\\d?\\d)){3}$";
            }
        }
    }
	class PhoneTypeDescriptor : TypedTypeDescription
    {
        protected override void AssertValueRange(object value)
        {
            base.AssertValueRange(value);
        }
    }

    class EnumTypeDescription : TypedTypeDescription
    {
        TypeDescription desc;
        public EnumTypeDescription(TypeDescription desc)
        {
            this.desc = desc;
        }

        public override TypeConverter GetConverter()
        {
            // Each call creates a new converter bound to this type description.
            return new EnumMemberTypeConverter(desc);
        }


    }
}
