/*
 * Lets WPF bindings show enum values as readable, optionally localized text. The description
 * attribute stores a resource key and the type of a resources class. On the first read of
 * Description it uses reflection to fetch that class's static ResourceManager and Culture, then
 * swaps the key for the localized string. The converter finds the enum field named by the bound
 * value and reads its first such attribute. It falls back to the value's ToString when the
 * attribute is missing or its text is empty.
 */
namespace FriendlyEnumValues
{
  using System;
  using System.ComponentModel;
  using System.Globalization;
  using System.Reflection;
  using System.Resources;
  using System.Windows.Data;

  /// <summary>
  /// Multiple instances are allowed, but the converter only ever uses the first one returned.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
  public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
  {
    private readonly Type _resourcesType;
    private bool _isLocalized;

    public LocalizableDescriptionAttribute(string description, Type resourcesType)
      : base(description)
    {
      _resourcesType = resourcesType;
    }

    public override string Description
    {
      get
      {
        if (!this._isLocalized)
        {
          var resMgr = _resourcesType.InvokeMember("ResourceManager",
                                                   BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty,
                                                   null,
                                                   null,
                                                   new object[] { }) as ResourceManager;

          var resCulture = _resourcesType.InvokeMember("Culture",
                                                   BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty,
                                                   null,
                                                   null,
                                                   new object[] { }) as CultureInfo;

          // The flag is set before the lookup, so the lookup runs only once: if no ResourceManager
          // is found, the raw key remains the description for good.
          _isLocalized = true;
          if (resMgr != null)
          {
            // A key missing from the resources makes GetString return null, so the converter falls
            // back to value.ToString().
            DescriptionValue = resMgr.GetString(DescriptionValue, resCulture);
          }
        }

        return DescriptionValue;
      }
    }
  }

  [ValueConversion(typeof(object), typeof(string))]
  public class EnumToFriendlyNameConverter : IValueConverter
  {

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value != null)
      {
        // A flags combination such as "A, B" or an undefined value such as "5" matches no field,
        // so GetField returns null and the result is an empty string.
        var fi = value.GetType().GetField(value.ToString());
        if (fi != null)
        {
          var attributes =(LocalizableDescriptionAttribute[])fi.GetCustomAttributes(typeof(LocalizableDescriptionAttribute), false);
          return ((attributes.Length > 0) && (!String.IsNullOrEmpty(attributes[0].Description))) ? attributes[0].Description : value.ToString();
        }
      }
      return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Bindings using this converter must therefore be one-way.
      throw new Exception("Cant convert back");
    }
  }
}
